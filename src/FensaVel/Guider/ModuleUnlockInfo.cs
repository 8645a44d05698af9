// The game's runtime record of a module's unlock: its stage, its hint window and the hint text.
namespace FensaVel.Guider
{
    public class ModuleUnlockInfo
    {
        public ModuleEnum Module { get; private set; }
        public int UnlockStage { get; private set; }
        public int StartGuiderStage { get; private set; }
        /// <summary>The hint, localized.</summary>
        public string GuiderText { get; private set; }

        public ModuleUnlockInfo(ModuleUnlockData data)
        {
            Module = (ModuleEnum)System.Enum.Parse(typeof(ModuleEnum), data.Module);
            UnlockStage = data.UnlockStage;
            StartGuiderStage = data.StartGuiderStage;
            GuiderText = IxdeZo.LocalizationHelper.FormatString(data.GuiderText);
        }
    }
}

// Takes the player from a task or activity to the window where it is done (some windows open through their manager).
using FensaVel.UI;

namespace IxdeZo.Data
{
    public static class JumpHelper
    {
        /// <summary>
        /// A null or empty key does nothing. Four keys are routed through their own checks or
        /// managers, and any other key is opened directly as a window name.
        /// </summary>
        public static void JumpTo(string windowKey)
        {
            if (string.IsNullOrEmpty(windowKey))
            {
                return;
            }
            switch (windowKey)
            {
                case "PvpWindow":
                    Singleton<PvpManager>.Instance.EnterPvp();
                    break;
                case "GuildMainWindow":
                    // Only guild members reach the guild main window, after its data is prepared;
                    // a player without a guild is sent to the create-or-join window instead.
                    if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.IsInGuild)
                    {
                        Singleton<GuildDataManager>.Instance.InitGuildMainData();
                    }
                    else
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow("GuildCreateJoinWindow");
                    }
                    break;
                case "PetCultivateWindow":
                    // With no pets, a short message is shown and the cultivation window stays
                    // closed.
                    if (Singleton<PetManager>.Instance.CurrentPetList.Count == 0)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_642"));
                    }
                    else
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow(windowKey);
                    }
                    break;
                case "WorldBossWindow":
                    Singleton<WorldBossManager>.Instance.OpenBaseWindow();
                    break;
                default:
                    // The key is passed through unchanged, so it must be a window name that the UI
                    // manager can open.
                    Singleton<MMUIManager>.Instance.OpenWindow(windowKey);
                    break;
            }
        }
    }
}

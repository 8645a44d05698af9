// A guild setting row held in obscured numbers while a window uses it (a donation tier: cost, gold and exp given).
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    public class GuildCommonSettingObscured
    {
        public string ValueDescribe;
        public ObscuredFloat CostValue;
        public ObscuredFloat GetValue1;
        public ObscuredFloat GetValue2;

        public GuildCommonSettingObscured(GuildCommonSetting setting)
        {
            ValueDescribe = setting.ValueDescribe;
            CostValue = setting.CostValue;
            GetValue1 = setting.GetValue1;
            GetValue2 = setting.GetValue2;
        }
    }
}

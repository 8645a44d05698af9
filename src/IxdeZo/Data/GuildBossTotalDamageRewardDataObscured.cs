// A guild total-damage reward row held in obscured numbers while it is in use.
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    public class GuildBossTotalDamageRewardDataObscured
    {
        public ObscuredInt ID;
        public ObscuredDouble DamageValue;
        public string RewardType;
        public ObscuredInt RewardID;
        public ObscuredInt RewardNum;

        public GuildBossTotalDamageRewardDataObscured(GuildBossTotalDamageRewardData data)
        {
            ID = data.ID;
            DamageValue = data.DamageValue;
            RewardType = data.RewardType;
            RewardID = data.RewardID;
            RewardNum = data.RewardNum;
        }
    }
}

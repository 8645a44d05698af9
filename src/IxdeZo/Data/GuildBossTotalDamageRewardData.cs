// Config row: a reward the guild earns once its total damage to the guild bosses reaches DamageValue.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBossTotalDamageRewardData
    {
        public int ID;
        public long DamageValue;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }
}

// Config row: the rewards of a guild's rank in guild boss damage.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBossRankRewardData
    {
        public string Rank;
        public string RewardType1;
        public int RewardID1;
        public int RewardNum1;
        public string RewardType2;
        public int RewardID2;
        public int RewardNum2;
    }
}

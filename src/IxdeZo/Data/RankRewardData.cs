using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a rank reward: the ranks it covers (text shown as is) and the reward.
    /// </summary>
    [Serializable]
    public class RankRewardData
    {
        public int ID;
        public string Rank;
        public string RewardType;
        public int RewardId;
        public int RewardNum;
    }
}

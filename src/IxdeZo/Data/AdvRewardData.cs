using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of an adventure reward and its draw weight.
    /// </summary>
    [Serializable]
    public class AdvRewardData
    {
        public int Id;
        public string RewardType;
        public int RewardId;
        public int RewardNum;
        public int Weight;
    }
}

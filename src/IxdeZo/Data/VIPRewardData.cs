using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: a reward a VIP level can claim once.
    /// </summary>
    [Serializable]
    public class VIPRewardData
    {
        public int Level;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }
}

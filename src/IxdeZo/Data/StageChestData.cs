using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of the chest of every tenth stage (Id n covers stage n*10): up to three rewards.
    /// </summary>
    [Serializable]
    public class StageChestData
    {
        public int Id;
        public string RewardType1;
        public int RewardId1;
        public int RewardNum1;
        public string RewardType2;
        public int RewardId2;
        public int RewardNum2;
        public string RewardType3;
        public int RewardId3;
        public int RewardNum3;
    }
}

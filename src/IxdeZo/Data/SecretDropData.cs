using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a secret area's layer reward (given as a magic card): the reward and its draw weight.
    /// </summary>
    [Serializable]
    public class SecretDropData
    {
        public int SecretId;
        public string RewardType;
        public int RewardId;
        public int RewardNum;
        public int Weight;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A magic card waiting to be opened: its reward.
    /// </summary>
    [Serializable]
    public class MagicCardSaveData
    {
        public string RewardType;
        public int RewardId;
        public int RewardNum;
    }
}

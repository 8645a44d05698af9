using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A store slot: its reward (CommonRewardType name, id, amount), price and currency (UsedItemType name), and whether it was bought.
    /// </summary>
    [Serializable]
    public class NormalStoreItemSaveData
    {
        public int ID;
        public string RewardType;
        public int RewardID;
        public int Value;
        public int Price;
        public string UsedItemType;
        public bool IsSold;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of the common store's stock: a reward (CommonRewardType name, id, amount), its price and currency (UsedItemType name) and its draw weight.
    /// </summary>
    [Serializable]
    public class StoreItemData
    {
        public int ID;
        public string RewardType;
        public int RewardID;
        public int Value;
        public int Price;
        public string UsedItemType;
        public int Weight;
    }
}

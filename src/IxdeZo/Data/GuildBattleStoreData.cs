/*
 * Serializable record of a store item's reward, price and purchase cap, plus a record of purchases
 * made per item.
 */
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBattleStoreData
    {
        public int ID;
        public string RewardType;
        public int RewardID;
        public int Value;
        public int Price;
        public int MaxPurchaseTimes;
    }

    public class GuildBattleStoreSaveData
    {
        public int ID;
        public int CurrentPurchaseTimes;
    }
}

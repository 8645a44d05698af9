// Config row of the guild and world stores: the reward sold, its amount, price and how often it can be bought until the next refresh.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildStoreData
    {
        public int ID;
        public string RewardType;
        public int RewardID;
        public int Value;
        public int Price;
        public int MaxPurchaseTimes;
    }
}

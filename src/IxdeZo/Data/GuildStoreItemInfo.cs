// An entry of the guild store (paid in guild gold) or the world store (paid in courage essence), with its purchase count until the next refresh.
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    public class GuildStoreItemInfo : StoreItemInfo
    {
        /// <summary>
        /// The number of purchases since the last refresh. RefreshData restores it and SoldThisItem
        /// raises it by one.
        /// </summary>
        public ObscuredInt PurchaseTimes;

        /// <summary>
        /// The currency decides whether guild gold or courage essence pays for the entry; the price
        /// comes from the config row unchanged.
        /// </summary>
        public GuildStoreItemInfo(GuildStoreData data, UsedItemType currency)
        {
            ID = data.ID;
            Price = data.Price;
            ThisUsedItemType = currency;
            RewardType = (CommonRewardType)System.Enum.Parse(typeof(CommonRewardType), data.RewardType);
            Value = data.Value;
            MaxPurchaseTimes = data.MaxPurchaseTimes;
            // Only the reward types listed here load a reward object. For any other type, Genius,
            // Item, Dress and Pet are left unset.
            switch (RewardType)
            {
                case CommonRewardType.Genius:
                case CommonRewardType.GeniusFrag:
                    Genius = Singleton<GeniusManager>.Instance.GetGeniusInfoById(data.RewardID);
                    break;
                case CommonRewardType.Item:
                    // Uses the dictionary indexer, which throws KeyNotFoundException if RewardID
                    // is not an item id.
                    Item = Singleton<ItemManager>.Instance.AllItemDic[data.RewardID];
                    break;
                case CommonRewardType.Fashion:
                    Dress = Singleton<FashionManager>.Instance.GetFashionById(data.RewardID).GetCopy();
                    break;
                case CommonRewardType.Pet:
                case CommonRewardType.PetFrag:
                    Pet = Singleton<PetManager>.Instance.AllPetList[data.RewardID].GetCopy();
                    break;
            }
        }

        public ObscuredInt MaxPurchaseTimes { get; private set; }

        public override ObscuredBool IsSoldOut
        {
            // Once the count reaches the limit, the entry is sold out. For example, with a limit
            // of 3 it is sold out after the third purchase, and a limit of 0 makes it sold out
            // from the start.
            get { return PurchaseTimes >= MaxPurchaseTimes; }
        }

        /// <summary>
        /// Grants the reward and counts the purchase.
        /// </summary>
        public override List<CommonRewardData> SoldThisItem()
        {
            List<CommonRewardData> rewards = base.SoldThisItem();
            // Counted only after the base call has returned the rewards; if that call throws, the
            // count stays unchanged.
            PurchaseTimes++;
            return rewards;
        }

        public GuildStoreSaveData GetSaveData()
        {
            return new GuildStoreSaveData { ID = ID, CurrentPurchaseTimes = PurchaseTimes };
        }

        public void RefreshData(GuildStoreSaveData data)
        {
            // Does not compare data.ID with this entry's ID, so the caller must pass the matching
            // saved record.
            PurchaseTimes = data.CurrentPurchaseTimes;
        }
    }
}

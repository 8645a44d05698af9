/*
 * Models one store slot: a reward chosen by CommonRewardType and held in the matching typed field
 * (Genius, Item, Dress, Pet or Equip), plus its price, paying currency and sold flag. A slot comes
 * from the stock table, from a save, or from a fashion, and SetReward looks up the reward object
 * by id through the matching manager. SoldThisItem grants the reward through RewardHelper and
 * marks the slot sold. GetStoreItemData writes the slot back in save form, turning the object back
 * into an id through RewardID, so that the save constructor can rebuild the slot.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// A store slot: one reward, its price and currency; selling it grants the reward once.
    /// Base of the pet and battle store entries; the dress store uses it for fashions.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class StoreItemInfo
    {
        public int ID;
        /// <summary>
        /// Price and Value are ObscuredInt, which keeps them obscured in memory. They are cast to
        /// int when saved or used as amounts; Value is the amount a sale grants.
        /// </summary>
        public ObscuredInt Price;
        public UsedItemType ThisUsedItemType;
        public CommonRewardType RewardType;
        public ObscuredInt Value;
        /// <summary>
        /// SetReward fills at most one of these, according to RewardType. This class never sets
        /// Equip.
        /// </summary>
        public GeniusInfo Genius;
        public ItemInfo Item;
        public FashionInfo Dress;
        public PetInfo Pet;
        public EquipInfo Equip;
        /// <summary>
        /// The reward the last sale granted.
        /// </summary>
        public CommonRewardData TheItemReward;
        /// <summary>
        /// Only SoldThisItem or a restored save sets this; derived classes may override IsSoldOut
        /// instead.
        /// </summary>
        protected bool isSold;

        public StoreItemInfo()
        {
            // Value starts at 1, so a sale grants one unit unless Value is set otherwise.
            Value = 1;
        }

        /// <summary>
        /// A fashion for sale, paid in fashion coins.
        /// </summary>
        public StoreItemInfo(CommonRewardType type, FashionInfo fashion)
        {
            RewardType = type;
            Dress = fashion;
            Value = 1;
            // Price is left at 0 here; GetItemPrice copies the fashion's own price.
            ThisUsedItemType = UsedItemType.Fashion;
        }

        /// <summary>
        /// A slot restored from its save.
        /// </summary>
        public StoreItemInfo(NormalStoreItemSaveData data)
        {
            ID = data.ID;
            Price = data.Price;
            Value = data.Value;
            isSold = data.IsSold;
            // The saved text must be a member name exactly as GetStoreItemData wrote it with
            // ToString; any other text makes Enum.Parse throw.
            RewardType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType);
            ThisUsedItemType = (UsedItemType)Enum.Parse(typeof(UsedItemType), data.UsedItemType);
            // Only the id is saved, so the reward object is looked up again from the managers.
            SetReward(data.RewardID);
        }

        /// <summary>
        /// A slot of the common store's stock table.
        /// </summary>
        public StoreItemInfo(StoreItemData data)
        {
            // This is the stock row's id; StoreManager.RefreshStore overwrites it with the slot
            // number.
            ID = data.ID;
            Price = data.Price;
            Value = data.Value;
            RewardType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType);
            ThisUsedItemType = (UsedItemType)Enum.Parse(typeof(UsedItemType), data.UsedItemType);
            SetReward(data.RewardID);
        }

        /// <summary>
        /// Equip and the other kinds not listed set nothing here, so every reward field stays null.
        /// </summary>
        void SetReward(int rewardId)
        {
            switch (RewardType)
            {
                case CommonRewardType.Genius:
                case CommonRewardType.GeniusFrag:
                    Genius = Singleton<GeniusManager>.Instance.GetGeniusInfoById(rewardId);
                    break;
                case CommonRewardType.Item:
                    Item = Singleton<ItemManager>.Instance.GetItemInfoByID(rewardId);
                    break;
                case CommonRewardType.Fashion:
                    FashionInfo fashion = Singleton<FashionManager>.Instance.GetFashionById(rewardId);
                    // The slot gets its own copy of the fashion; an unknown id leaves Dress null.
                    Dress = fashion == null ? null : fashion.GetCopy();
                    break;
                case CommonRewardType.Pet:
                case CommonRewardType.PetFrag:
                    // Unlike the other cases, an id with no entry in AllPetList makes the indexer
                    // throw instead of leaving Pet null.
                    Pet = Singleton<PetManager>.Instance.AllPetList[rewardId].GetCopy();
                    break;
            }
        }

        /// <summary>
        /// The inverse of SetReward: it reads the id back from the reward object, or gives 0 when
        /// the object is missing or the kind has none. For example, an Item slot whose item has ID
        /// 12 gives 12.
        /// </summary>
        int RewardID
        {
            get
            {
                switch (RewardType)
                {
                    case CommonRewardType.Genius:
                    case CommonRewardType.GeniusFrag:
                        return Genius == null ? 0 : Genius.Id;
                    case CommonRewardType.Item:
                        return Item == null ? 0 : Item.ID;
                    case CommonRewardType.Fashion:
                        return Dress == null ? 0 : Dress.FasionId;
                    case CommonRewardType.Pet:
                    case CommonRewardType.PetFrag:
                        return Pet == null ? 0 : Pet.PetID;
                    case CommonRewardType.Equip:
                        return Equip == null ? 0 : Equip.ID;
                }
                return 0;
            }
        }

        /// <summary>
        /// The plain bool converts to ObscuredBool implicitly.
        /// </summary>
        public virtual ObscuredBool IsSoldOut
        {
            get { return isSold; }
        }

        /// <summary>
        /// Sets the price a fashion is sold for (its table price); other rewards keep theirs.
        /// </summary>
        public void GetItemPrice()
        {
            if (RewardType == CommonRewardType.Fashion && Dress != null)
            {
                // This overwrites any price set earlier, including one read from a save.
                Price = Dress.Price;
            }
        }

        /// <summary>
        /// Grants the reward and marks the slot sold; the common reward popup shows unless the
        /// reward is a new equipment or fashion (those have their own popup).
        /// </summary>
        public virtual List<CommonRewardData> SoldThisItem()
        {
            List<CommonRewardData> rewards = new List<CommonRewardData>();
            // Each branch pairs the reward object with an amount. Equip and Fashion use the
            // constructor without an amount, Pet always uses 1, and the rest use Value. For
            // example, an Item slot with Value 5 becomes CommonRewardData(Item, Item, 5).
            switch (RewardType)
            {
                case CommonRewardType.Equip:
                    TheItemReward = new CommonRewardData(CommonRewardType.Equip, Equip);
                    break;
                case CommonRewardType.Genius:
                case CommonRewardType.GeniusFrag:
                    TheItemReward = new CommonRewardData(RewardType, Genius, (int)Value);
                    break;
                case CommonRewardType.Item:
                    TheItemReward = new CommonRewardData(CommonRewardType.Item, Item, (int)Value);
                    break;
                case CommonRewardType.Fashion:
                    TheItemReward = new CommonRewardData(CommonRewardType.Fashion, Dress);
                    break;
                case CommonRewardType.Pet:
                    TheItemReward = new CommonRewardData(CommonRewardType.Pet, Pet, 1);
                    break;
                case CommonRewardType.PetFrag:
                    TheItemReward = new CommonRewardData(CommonRewardType.PetFrag, Pet, (int)Value);
                    break;
                default:
                    // With no object to pass, the reward is built from its type and amount alone.
                    TheItemReward = new CommonRewardData(RewardType, (int)Value);
                    break;
            }
            // The reward is granted before isSold is set.
            RewardHelper.GetReward(TheItemReward, RewardSourceType.Store);
            isSold = true;
            rewards.Add(TheItemReward);
            // IsNew is read after GetReward, so it reflects each object's state once granted.
            bool hasOwnPopup = (RewardType == CommonRewardType.Equip && Equip != null && Equip.IsNew)
                || (RewardType == CommonRewardType.Fashion && Dress != null && Dress.IsNew);
            if (!hasOwnPopup)
            {
                RewardHelper.ShowCommonRewardPopup(rewards);
            }
            return rewards;
        }

        /// <summary>
        /// The saved price is the discounted one StoreManager set. The reward is saved as an id,
        /// not as the object.
        /// </summary>
        public NormalStoreItemSaveData GetStoreItemData()
        {
            return new NormalStoreItemSaveData
            {
                ID = ID,
                RewardType = RewardType.ToString(),
                RewardID = RewardID,
                Value = (int)Value,
                Price = (int)Price,
                UsedItemType = ThisUsedItemType.ToString(),
                IsSold = isSold
            };
        }

        /// <summary>
        /// The slot's reward as the store logs name it: kind, id and amount.
        /// </summary>
        public override string ToString()
        {
            // Example: an Item slot with item id 12 and Value 5 gives "Item_12x5".
            return RewardType + "_" + RewardID + "x" + (int)Value;
        }
    }
}

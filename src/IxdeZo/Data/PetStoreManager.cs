/*
 * Builds the pet store catalogue from local config and sells its entries for PetCoin.
 * InitLocalData turns each PetStoreData row into a PetStoreItemInfo keyed by ID. Its attribute
 * lists the manager initializers it depends on, since building an entry reads item, genius, pet
 * and fashion data. SellItem then grants the entry's reward, reports the sale to the server data
 * manager and raises "SellPetItem".
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


namespace IxdeZo.Data
{
    [Serializable]
    public class PetStoreData
    {
        public int ID;
        public string RewardType;
        public int RewardID;
        public int Value;
        public int Price;
    }

    [XLua.Hotfix(XLua.HotfixFlag.Stateless), XLua.LuaCallCSharp(XLua.GenFlag.No),]
    public class PetStoreManager : Singleton<PetStoreManager>
    {
        public Dictionary<int, PetStoreItemInfo> PetStoreItemList;
		public PetStoreManager()
		{
			PetStoreItemList=new Dictionary<int, PetStoreItemInfo>();
		}


		[SingletonDataAttribute("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" })]
		public    override     void InitLocalData()
		{
			// Dictionary.Add throws on a repeated ID, so every config row needs a distinct ID.
			MonoSingleton<LocalData>.Instance.PetStoreDataList.ForEach(t =>
				{PetStoreItemList.Add(t.ID,new PetStoreItemInfo(t));});
		}


        public void SellItem(StoreItemInfo item)
        {
            // Rewards, the store result and the event all happen only when IsCostAvailable returns
            // true.
            if (RewardHelper.IsCostAvailable(UsedItemType.PetCoin, item.Price, "purchase", IxviVexDataLog.ConsumeChangeType.Other))
            {
                var Items = item.SoldThisItem();
                Singleton<ServerDataManager>.Instance.SendStoreResult("petStore", UsedItemType.PetCoin, item.ToString(), item.Price, Items);
                Singleton<MessageManager>.Instance.CastEvent("Data", "SellPetItem");
            }
        }
    }
}

/*
 * Keeps the common store's slots in CommonStoreItemDic and saves them. RefreshStore builds a
 * weighted pool from the stock rows, draws picks from it, numbers the slots from 1, and scales
 * each price by a discount drawn from the discount table's own weighted pool, then casts a
 * "RefreshStore" data event. Load and LoadStoreServerData rebuild the slots from a local or server
 * save through SetSaveData, and SaveCommonStoreData writes them to both.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The common store: StoreSlotNum slots drawn by weight from the stock table (each with a
    /// price discount drawn from the discount table); a bought slot stays sold until the next
    /// restock.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class StoreManager : Singleton<StoreManager>
    {
        /// <summary>
        /// Key of the store list in the hero's local save.
        /// </summary>
        const string SaveKey = "_CommonStoreData";
        const int StoreSlotNum = 6;

        /// <summary>
        /// The slots on sale, by slot id from 1.
        /// </summary>
        public Dictionary<int, StoreItemInfo> CommonStoreItemDic = new Dictionary<int, StoreItemInfo>();

        /// <summary>
        /// New stock: every slot drawn again.
        /// </summary>
        public void RefreshStore()
        {
            CommonStoreItemDic.Clear();
            List<StoreItemData> rows = LocalData.Instance.AllStoreRandomDataList;
            List<RandomObject> pool = new List<RandomObject>();
            for (int i = 0; i < rows.Count; i++)
            {
                // Each pool entry carries the row's index, not its ID, so a pick maps straight
                // back into rows.
                pool.Add(new RandomObject { Id = i, Weight = rows[i].Weight });
            }
            // The loop below runs over picked.Count, so fewer picks than StoreSlotNum leave fewer
            // slots.
            List<RandomObject> picked = RandomHelper.GetRandomList(pool, StoreSlotNum);
            for (int slot = 1; slot <= picked.Count; slot++)
            {
                StoreItemInfo item = new StoreItemInfo(rows[picked[slot - 1].Id]);
                item.ID = slot;
                // Each slot draws its own discount, and the result is rounded up. For example,
                // price 100 at 0.85 gives 85, and at 0.333 gives 33.3, which rounds up to 34.
                item.Price = (int)Math.Ceiling((int)item.Price * DrawDiscount());
                CommonStoreItemDic.Add(slot, item);
            }
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshStore");
        }

        float DrawDiscount()
        {
            List<DisCountRandomClass> rows = LocalData.Instance.StoreDiscountDataList;
            List<RandomObject> pool = new List<RandomObject>();
            for (int i = 0; i < rows.Count; i++)
            {
                pool.Add(new RandomObject { Id = i, Weight = rows[i].Weight });
            }
            List<RandomObject> picked = RandomHelper.GetRandomList(pool, 1);
            // An empty discount table gives 1, the full price.
            return picked.Count == 0 ? 1f : rows[picked[0].Id].Discount;
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            RefreshStore();
        }

        public void SaveCommonStoreData()
        {
            if (User.Me.CurHero == null)
            {
                return;
            }
            List<NormalStoreItemSaveData> list = new List<NormalStoreItemSaveData>();
            foreach (StoreItemInfo item in CommonStoreItemDic.Values)
            {
                list.Add(item.GetStoreItemData());
            }
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, list);
            // The same list goes to the local save and to the server.
            Singleton<ServerDataManager>.Instance.SaveCommonStoreData(list);
        }

        void SetSaveData(List<NormalStoreItemSaveData> list)
        {
            // A missing or empty save leaves the current slots as they are and does not empty the
            // store.
            if (list == null || list.Count == 0)
            {
                return;
            }
            CommonStoreItemDic.Clear();
            foreach (NormalStoreItemSaveData data in list)
            {
                // Slots are keyed by their saved ID; when IDs repeat, the last one wins.
                CommonStoreItemDic[data.ID] = new StoreItemInfo(data);
            }
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            SetSaveData(LocalSaveDataManager.Instance.LoadHeroDataList<NormalStoreItemSaveData>(SaveKey));
        }

        public void LoadStoreServerData(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "commonStoreData", "StoreItemData");
            // When no JSON comes back, the current slots stay as they are.
            if (json != null)
            {
                SetSaveData(JsonHelper.JsonToClasses<NormalStoreItemSaveData>(json));
            }
        }
    }
}

// The world boss store: its entries paid in courage essence, their purchase counts, buying and the diamond refresh.
using System.Collections;
using System.Collections.Generic;
using LitJson;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class WorldStoreManager : Singleton<WorldStoreManager>
    {
        /// <summary>
        /// The entries by id (ids count from 1).
        /// </summary>
        public Dictionary<int, GuildStoreItemInfo> AllWorldStoreInfo = new Dictionary<int, GuildStoreItemInfo>();

        /// <summary>
        /// The diamond price of the next refresh today.
        /// </summary>
        public int WorldRefreshPrice
        {
            get { return (int)Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.WorldStore, (int)Singleton<DailyDataManager>.Instance.WorldStoreRefreshTime); }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            AllWorldStoreInfo.Clear();
            foreach (GuildStoreData data in MonoSingleton<LocalData>.Instance.WorldStoreDataList)
            {
                AllWorldStoreInfo.Add(data.ID, new GuildStoreItemInfo(data, UsedItemType.CourageEssence));
            }
        }

        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            Singleton<AccountManager>.Instance.ResetEvent += HandlerRefreshStore;
            MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += ResetStore;
        }

        [SingletonData("NewHeroData", new string[0])]
        public override void InitNewHeroData()
        {
            foreach (GuildStoreItemInfo item in AllWorldStoreInfo.Values)
            {
                item.PurchaseTimes = 0;
            }
        }

        /// <summary>
        /// Buys an entry that is not sold out when the player can pay for it.
        /// </summary>
        public void PurchaseItem(GuildStoreItemInfo item)
        {
            if (item.IsSoldOut)
            {
                return;
            }
            if (RewardHelper.IsCostAvailable(item.ThisUsedItemType, (int)item.Price, item.ToString()))
            {
                item.SoldThisItem();
                Save();
                Singleton<MessageManager>.Instance.CastEvent("Data", null, item, "SoldWorldStoreItem");
            }
        }

        /// <summary>
        /// Pays a refresh (counted for today's price) and makes every entry buyable again.
        /// </summary>
        public void RefreshStore()
        {
            if (Singleton<DailyDataManager>.Instance.IsRefreshTimeAvailable(PurchaseTimesType.WorldStore))
            {
                Singleton<DailyDataManager>.Instance.WorldStoreRefreshTime = (int)Singleton<DailyDataManager>.Instance.WorldStoreRefreshTime + 1;
                ResetStore();
                Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshWorldStore");
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_322"));
            }
        }

        private void HandlerRefreshStore(JsonData json)
        {
            if (((IDictionary)json).Contains("needRefreshCommonData") && (bool)json["needRefreshCommonData"])
            {
                ResetStore();
            }
        }

        private void ResetStore()
        {
            InitNewHeroData();
            Save();
        }

        public void Save()
        {
            List<GuildStoreSaveData> list = new List<GuildStoreSaveData>();
            foreach (GuildStoreItemInfo item in AllWorldStoreInfo.Values)
            {
                list.Add(item.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("WorldStoreData", list);
            Singleton<ServerDataManager>.Instance.SaveWorldStoreData(list);
        }

        [SingletonData("LoadData", new string[0])]
        public void Load()
        {
            Restore(LocalSaveDataManager.Instance.LoadHeroDataList<GuildStoreSaveData>("WorldStoreData"));
        }

        public void LoadFromServer(JsonData data)
        {
            if (!data.ContainsKey("worldStoreData"))
            {
                return;
            }
            Restore(JsonHelper.JsonToClasses<GuildStoreSaveData>(data["worldStoreData"]["WorldStoreData"].ToString()));
        }

        private void Restore(List<GuildStoreSaveData> list)
        {
            if (list == null)
            {
                return;
            }
            foreach (GuildStoreSaveData saveData in list)
            {
                GuildStoreItemInfo item;
                if (AllWorldStoreInfo.TryGetValue(saveData.ID, out item))
                {
                    item.RefreshData(saveData);
                }
            }
        }
    }
}

// A store of GuildStoreData entries paid in one currency (the guild store, the world boss store): their purchase counts,
// buying, the diamond refresh and the saves.
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    public abstract class BaseGuildStoreManager<T> : Singleton<T> where T : class
    {
        private readonly PurchaseTimesType timesType;
        private readonly UsedItemType currency;
        /// <summary>
        /// "Guild" or "World": the store's events and save keys are named after it.
        /// </summary>
        private readonly string storeName;

        /// <summary>
        /// The entries by id (ids count from 1).
        /// </summary>
        protected readonly Dictionary<int, GuildStoreItemInfo> Entries = new Dictionary<int, GuildStoreItemInfo>();

        protected BaseGuildStoreManager(PurchaseTimesType timesType, UsedItemType currency, string storeName)
        {
            this.timesType = timesType;
            this.currency = currency;
            this.storeName = storeName;
        }

        /// <summary>
        /// The same object as Singleton&lt;T&gt;.Instance; declared here because LocalDataManager looks it up on the direct
        /// base type.
        /// </summary>
        public new static T Instance
        {
            get { return Singleton<T>.Instance; }
        }

        /// <summary>
        /// The store's rows in the local data.
        /// </summary>
        protected abstract List<GuildStoreData> StoreDataList { get; }

        /// <summary>
        /// Today's paid refreshes (DailyDataManager's counter of this store).
        /// </summary>
        protected abstract int RefreshTimes { get; set; }

        protected abstract void SaveToServer(List<GuildStoreSaveData> list);

        /// <summary>
        /// The diamond price of the next refresh today.
        /// </summary>
        protected int RefreshPrice
        {
            get { return (int)Singleton<CommonData>.Instance.GetTimesDiamondPrice(timesType, RefreshTimes); }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            Entries.Clear();
            foreach (GuildStoreData data in StoreDataList)
            {
                Entries.Add(data.ID, new GuildStoreItemInfo(data, currency));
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
            foreach (GuildStoreItemInfo item in Entries.Values)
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
                Singleton<MessageManager>.Instance.CastEvent("Data", null, item, "Sold" + storeName + "StoreItem");
            }
        }

        /// <summary>
        /// Pays a refresh (counted for today's price) and makes every entry buyable again.
        /// </summary>
        public void RefreshStore()
        {
            if (Singleton<DailyDataManager>.Instance.IsRefreshTimeAvailable(timesType))
            {
                RefreshTimes = RefreshTimes + 1;
                ResetStore();
                Singleton<MessageManager>.Instance.CastEvent("Data", "Refresh" + storeName + "Store");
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
            foreach (GuildStoreItemInfo item in Entries.Values)
            {
                list.Add(item.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData(storeName + "StoreData", list);
            SaveToServer(list);
        }

        [SingletonData("LoadData", new string[0])]
        public void Load()
        {
            Restore(LocalSaveDataManager.Instance.LoadHeroDataList<GuildStoreSaveData>(storeName + "StoreData"));
        }

        public void LoadFromServer(JsonData data)
        {
            string key = storeName.ToLower() + "StoreData";
            if (!data.ContainsKey(key))
            {
                return;
            }
            Restore(JsonHelper.JsonToClasses<GuildStoreSaveData>(data[key][storeName + "StoreData"].ToString()));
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
                if (Entries.TryGetValue(saveData.ID, out item))
                {
                    item.RefreshData(saveData);
                }
            }
        }
    }
}

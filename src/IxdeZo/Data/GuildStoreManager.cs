// The guild store: its entries paid in guild gold, their purchase counts, buying and the diamond refresh.
using System.Collections;
using System.Collections.Generic;
using LitJson;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class GuildStoreManager : Singleton<GuildStoreManager>
    {
        /// <summary>
        /// The entries by id (ids count from 1).
        /// </summary>
        public Dictionary<int, GuildStoreItemInfo> AllGuildStoreInfo = new Dictionary<int, GuildStoreItemInfo>();

        /// <summary>
        /// The diamond price of the next refresh today.
        /// </summary>
        public int GuildRefreshPrice
        {
            get { return (int)Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.GuildStore, (int)Singleton<DailyDataManager>.Instance.GuildStoreRefreshTime); }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            AllGuildStoreInfo.Clear();
            foreach (GuildStoreData data in MonoSingleton<LocalData>.Instance.GuildStoreDataList)
            {
                AllGuildStoreInfo.Add(data.ID, new GuildStoreItemInfo(data, UsedItemType.GuildGold));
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
            foreach (GuildStoreItemInfo item in AllGuildStoreInfo.Values)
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
                Singleton<MessageManager>.Instance.CastEvent("Data", null, item, "SoldGuildStoreItem");
            }
        }

        /// <summary>
        /// Pays a refresh (counted for today's price) and makes every entry buyable again.
        /// </summary>
        public void RefreshStore()
        {
            if (Singleton<DailyDataManager>.Instance.IsRefreshTimeAvailable(PurchaseTimesType.GuildStore))
            {
                Singleton<DailyDataManager>.Instance.GuildStoreRefreshTime = (int)Singleton<DailyDataManager>.Instance.GuildStoreRefreshTime + 1;
                ResetStore();
                Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshGuildStore");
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
            foreach (GuildStoreItemInfo item in AllGuildStoreInfo.Values)
            {
                list.Add(item.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("GuildStoreData", list);
            Singleton<ServerDataManager>.Instance.SaveGuildStoreData(list);
        }

        [SingletonData("LoadData", new string[0])]
        public void Load()
        {
            Restore(LocalSaveDataManager.Instance.LoadHeroDataList<GuildStoreSaveData>("GuildStoreData"));
        }

        public void LoadFromServer(JsonData data)
        {
            if (!data.ContainsKey("guildStoreData"))
            {
                return;
            }
            Restore(JsonHelper.JsonToClasses<GuildStoreSaveData>(data["guildStoreData"]["GuildStoreData"].ToString()));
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
                if (AllGuildStoreInfo.TryGetValue(saveData.ID, out item))
                {
                    item.RefreshData(saveData);
                }
            }
        }
    }
}

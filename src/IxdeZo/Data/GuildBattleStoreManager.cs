/*
 * Keeps the guild battle store's items keyed by ID, built from local config, and tracks how often
 * each has been bought. A purchase checks sold-out state and soul coin balance, stores the item as
 * the one pending item, and sends a request to the server. The server's reply marks that pending
 * item sold, broadcasts it, saves, and refreshes the coin count. Purchase counts reset on an
 * account reset carrying the refresh flag, on the daily server refresh, or on a paid manual
 * refresh, and every change is saved both locally and to the server. Load and LoadFromServer apply
 * saved counts only to IDs already in the dictionary, so InitLocalData has to run before them.
 */
using System.Collections;
using System.Collections.Generic;
using XLua;
using LitJson;

namespace IxdeZo.Data
{
    [Hotfix]
	[LuaCallCSharp]
	public class GuildBattleStoreManager : Singleton<GuildBattleStoreManager>
    {
        /// <summary>
        /// 所有商品的列表
        /// </summary>
        public Dictionary<int, BattleStoreItemInfo> AllBattleStoreItemInfo = new Dictionary<int, BattleStoreItemInfo>();
        /// <summary>
        /// 等待确认购买的商品
        /// </summary>
        private BattleStoreItemInfo WaitingItem;
        /// <summary>
        /// 刷新价格
        /// </summary>
        public int BattleStoreRefreshPrice { get { return (int)Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.WorldStore, (int)Singleton<DailyDataManager>.Instance.BattleStoreRefreshTime); } }

        /// <summary>
        /// 购买商品
        /// </summary>
        public void PurchaseItem(BattleStoreItemInfo item)
        {
            // Sold-out items return with no message shown.
            if (item.IsSoldOut)
            {
                return;
            }

            // When coins fall short, a message is shown and WaitingItem keeps its old value.
            if ((int)Singleton<GuildBattleManager>.Instance.MySoulCoinNumber < item.Price)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_342"));
                return;
            }

            // Only one pending item is held, and the server reply acts on whichever item is stored
            // here when it arrives.
            WaitingItem = item;
            BattleStorePurchase();
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // Clearing first lets init run again, since Dictionary.Add throws on a key that is
            // already present. A repeated ID in the config list would still throw.
            AllBattleStoreItemInfo.Clear();
            MonoSingleton<LocalData>.Instance.GuildBattleStoreDataList.ForEach(t =>
            {
                AllBattleStoreItemInfo.Add(t.ID, new BattleStoreItemInfo(t));
            });
        }

        [SingletonData("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            // Account resets clear purchase counts only when the payload carries a true refresh
            // flag; see HandlerRefreshStore.
            Singleton<AccountManager>.Instance.ResetEvent += HandlerRefreshStore;

            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += HandleOnServerMessageEvent;
            // The daily server refresh always zeroes every item's purchase count.
            MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += ResetBattleStore;
        }

        private void HandleOnServerMessageEvent(string eventName, JsonData data)
        {
            // Any other event name is ignored here.
            if (eventName == "battleStorePurchase")
            {
                if ((bool)data["isSuccess"])
                {
                    // On success the steps run in order: mark the item sold, broadcast the updated
                    // item, persist the counts, then refresh the coin count.
                    WaitingItem.SoldThisItem();
                    Singleton<MessageManager>.Instance.CastEvent("Data", null, WaitingItem, "SoldBattleStoreItem");
                    Save();
                    Singleton<GuildBattleManager>.Instance.RefreshSoulCoinNum();
                }
                else
                {
                    // On failure the server's error text is shown, no count changes, and
                    // WaitingItem is left set.
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
        }

        /// <summary>
        /// 请求购买
        /// </summary>
        public void BattleStorePurchase()
        {
            // Fields are read from WaitingItem, so PurchaseItem must set it before this is called.
            // Every field except the hero UUID is sent as a string.
            JsonData jd = new JsonData();
            jd["myUUID"] = User.Me.CurHero.HeroUUID;
            jd["type"] = WaitingItem.RewardType.ToString();
            jd["price"] = WaitingItem.Price.ToString();
            jd["value"] = WaitingItem.Value.ToString();
            jd["ID"] = WaitingItem.ID.ToString();
            MonoSingleton<ServerManager>.Instance.Send("battleStorePurchase", jd, "battleStorePurchase");
        }

        public void HandlerRefreshStore(JsonData json)
        {
            // If the key is missing or its value is false, the store is left as it is.
            if (((IDictionary)json).Contains("needRefreshCommonData"))
            {
                bool needRefreshDailyData = (bool)json["needRefreshCommonData"];
                if (needRefreshDailyData)
                {
                    ResetBattleStore();
                }
            }
        }

        /// <summary>
        /// 重置商店数据
        /// </summary>
        private void ResetBattleStore()
        {
            // Only purchase counts are reset, and the result is saved at once.
            foreach (var item in AllBattleStoreItemInfo)
            {
                item.Value.PurchaseTimes = 0;
            }
            Save();
        }

        /// <summary>
        /// 刷新商店
        /// </summary>
        public void RefreshStore()
        {
            // The battle store's own daily counter sets the refreshes left and the price shown
            // (BattleStoreRefreshPrice, on the WorldStore price tiers).
            if ((int)Singleton<DailyDataManager>.Instance.LeftBattleStoreRefresh <= 0)
            {
                MessageHelper.ShowTimesUsedUpMessage(PurchaseTimesType.WorldStore);
                return;
            }
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, BattleStoreRefreshPrice, LocalizationHelper.FormatString("LOCAL_TEXT_CS_367"), IxviVexDataLog.ConsumeChangeType.WorldStoreRefresh))
            {
                // The counter goes up only after the diamond cost check passes. The next
                // BattleStoreRefreshPrice is then read with the new count: for example, the first
                // refresh is priced at count 0 and the second at count 1.
                Singleton<DailyDataManager>.Instance.BattleStoreRefreshTime = (int)Singleton<DailyDataManager>.Instance.BattleStoreRefreshTime + 1;
                ResetBattleStore();
                Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshBattleStore");
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_322"));
            }
        }

        /// <summary>
        /// 存档
        /// </summary>
        public void Save()
        {
            // Builds one save record per item, in dictionary order.
            List<GuildStoreSaveData> goodsList = new List<GuildStoreSaveData>();
            foreach (var goods in AllBattleStoreItemInfo)
            {
                goodsList.Add(goods.Value.GetSaveData());
            }
            // The same list goes to the local hero save and to the server.
            LocalSaveDataManager.Instance.SaveHeroData("BattleStoreData", goodsList);
            Singleton<ServerDataManager>.Instance.SaveBattleStoreData(goodsList);
        }

        /// <summary>
        /// 读取本地存档
        /// </summary>
        [SingletonData("LoadData", new string[] { })]
        public void Load()
        {
            var goodsList = LocalSaveDataManager.Instance.LoadHeroDataList<GuildStoreSaveData>("BattleStoreData");
            // A null list means there is no local save, and every item keeps its current counts.
            if (goodsList != null)
            {
                foreach (var item in goodsList)
                {
                    // Saved IDs that are no longer in the config are skipped.
                    if (AllBattleStoreItemInfo.ContainsKey(item.ID))
                    {
                        AllBattleStoreItemInfo[item.ID].RefreshData(item);
                    }
                }
            }
        }

        public void LoadFromServer(JsonData data)
        {
            // Without this key nothing changes.
            if (!data.ContainsKey("battleStoreData"))
            {
                return;
            }
            JsonData jd = data["battleStoreData"];

            if (jd != null)
            {
                // The nested list is turned back into a JSON string and then parsed into save
                // records; unknown IDs are skipped as in Load.
                if (jd["BattleStoreData"] != null)
                {
                    var goodsList = JsonHelper.JsonToClasses<GuildStoreSaveData>(jd["BattleStoreData"].ToString());
                    foreach (var item in goodsList)
                    {
                        if (AllBattleStoreItemInfo.ContainsKey(item.ID))
                        {
                            AllBattleStoreItemInfo[item.ID].RefreshData(item);
                        }
                    }
                }
            }
        }
    }
}

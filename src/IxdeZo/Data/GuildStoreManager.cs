// The guild store: its entries paid in guild gold, their purchase counts, buying and the diamond refresh.
using System.Collections.Generic;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class GuildStoreManager : BaseGuildStoreManager<GuildStoreManager>
    {
        public GuildStoreManager()
            : base(PurchaseTimesType.GuildStore, UsedItemType.GuildGold, "Guild")
        {
        }

        /// <summary>
        /// The entries by id (ids count from 1).
        /// </summary>
        public Dictionary<int, GuildStoreItemInfo> AllGuildStoreInfo
        {
            get { return Entries; }
        }

        /// <summary>
        /// The diamond price of the next refresh today.
        /// </summary>
        public int GuildRefreshPrice
        {
            get { return RefreshPrice; }
        }

        protected override List<GuildStoreData> StoreDataList
        {
            get { return MonoSingleton<LocalData>.Instance.GuildStoreDataList; }
        }

        protected override int RefreshTimes
        {
            get { return (int)Singleton<DailyDataManager>.Instance.GuildStoreRefreshTime; }
            set { Singleton<DailyDataManager>.Instance.GuildStoreRefreshTime = value; }
        }

        protected override void SaveToServer(List<GuildStoreSaveData> list)
        {
            Singleton<ServerDataManager>.Instance.SaveGuildStoreData(list);
        }
    }
}

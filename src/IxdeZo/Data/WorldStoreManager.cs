// The world boss store: its entries paid in courage essence, their purchase counts, buying and the diamond refresh.
using System.Collections.Generic;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class WorldStoreManager : BaseGuildStoreManager<WorldStoreManager>
    {
        public WorldStoreManager()
            : base(PurchaseTimesType.WorldStore, UsedItemType.CourageEssence, "World")
        {
        }

        /// <summary>
        /// The entries by id (ids count from 1).
        /// </summary>
        public Dictionary<int, GuildStoreItemInfo> AllWorldStoreInfo
        {
            get { return Entries; }
        }

        /// <summary>
        /// The diamond price of the next refresh today.
        /// </summary>
        public int WorldRefreshPrice
        {
            get { return RefreshPrice; }
        }

        protected override List<GuildStoreData> StoreDataList
        {
            get { return MonoSingleton<LocalData>.Instance.WorldStoreDataList; }
        }

        protected override int RefreshTimes
        {
            get { return (int)Singleton<DailyDataManager>.Instance.WorldStoreRefreshTime; }
            set { Singleton<DailyDataManager>.Instance.WorldStoreRefreshTime = value; }
        }

        protected override void SaveToServer(List<GuildStoreSaveData> list)
        {
            Singleton<ServerDataManager>.Instance.SaveWorldStoreData(list);
        }
    }
}

/*
 * Keeps the adventure's waiting events and the server-time mark of the last counted hour.
 * RefreshData turns whole elapsed hours into weighted draws from the map table, and FinishEvent
 * removes a done event. Both save locally and to the server, then cast
 * Adventure/RefreshCachedEvents. State comes from the local hero save on LoadData or from the
 * server reply, and SetSaveData rebuilds the id counter from the loaded events. InitNewHeroData
 * zeroes the mark, so the next RefreshData only starts the clock.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The adventure: an event comes up every hour of server time (up to MaxCachedEvents waiting),
    /// drawn from the AdventureMapData kinds; a trader event is robbed (or paid) for a reward of
    /// the win table.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class AdventureManager : Singleton<AdventureManager>
    {
        const string SaveKey = "_AdventureData";
        const int MaxCachedEvents = 5;

        /// <summary>
        /// The events waiting for the player, oldest first.
        /// </summary>
        public List<CachedAdvEvent> CachedEventList = new List<CachedAdvEvent>();

        /// <summary>
        /// Server-time ticks of the last whole hour counted; 0 means the clock has not started for
        /// this hero.
        /// </summary>
        long lastEventTicks;
        /// <summary>
        /// Ids only grow, so FinishEvent can remove an event by its id.
        /// </summary>
        int nextEventId = 1;

        DateTime Now { get { return MonoSingleton<ServerManager>.Instance.CurrentServerTime; } }

        /// <summary>
        /// Adds the events the hours since the last one brought.
        /// </summary>
        public void RefreshData()
        {
            // On the first call after a new hero or an empty save, counting starts from now and no
            // events are granted.
            if (lastEventTicks == 0)
            {
                lastEventTicks = Now.Ticks;
                return;
            }
            // Integer division drops the partial hour; e.g. 2h40m since the mark gives 2.
            long hours = (Now.Ticks - lastEventTicks) / TimeSpan.TicksPerHour;
            if (hours <= 0)
            {
                return;
            }
            // Stops at MaxCachedEvents; e.g. with 4 waiting and 3 hours due, one event is added
            // and the mark below still moves 3 hours.
            for (long i = 0; i < hours && CachedEventList.Count < MaxCachedEvents; i++)
            {
                AdventureMapData kind = DrawEventKind();
                if (kind == null)
                {
                    // When nothing is picked, drawing ends, but the mark below still advances.
                    break;
                }
                CachedEventList.Add(new CachedAdvEvent { Id = nextEventId++, MapId = kind.Id, EventType = kind.EventType });
            }
            // Moves by whole hours only, so the leftover minutes count toward the next event; e.g.
            // after 2h40m the mark moves 2h and 40 minutes stay counted.
            lastEventTicks += hours * TimeSpan.TicksPerHour;
            SaveAdventureData();
            Singleton<MessageManager>.Instance.CastEvent("Adventure", "RefreshCachedEvents");
        }

        AdventureMapData DrawEventKind()
        {
            // Pool ids are row indexes, not the rows' Id, so the pick maps back through
            // rows[index].
            List<AdventureMapData> rows = LocalData.Instance.AdventureMapDataList;
            List<RandomObject> pool = new List<RandomObject>();
            for (int i = 0; i < rows.Count; i++)
            {
                pool.Add(new RandomObject { Id = i, Weight = rows[i].Weight });
            }
            List<RandomObject> picked = RandomHelper.GetRandomList(pool, 1);
            return picked.Count == 0 ? null : rows[picked[0].Id];
        }

        /// <summary>
        /// Draws a reward of the win table and grants it.
        /// </summary>
        public CommonRewardData CheckBusinessRobReward()
        {
            List<AdvRewardData> rows = LocalData.Instance.AdvWinRewardDataList;
            List<RandomObject> pool = new List<RandomObject>();
            for (int i = 0; i < rows.Count; i++)
            {
                pool.Add(new RandomObject { Id = i, Weight = rows[i].Weight });
            }
            List<RandomObject> picked = RandomHelper.GetRandomList(pool, 1);
            if (picked.Count == 0)
            {
                return null;
            }
            AdvRewardData row = rows[picked[0].Id];
            // RewardType must be a CommonRewardType name; Enum.Parse throws otherwise.
            CommonRewardData reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), row.RewardType), row.RewardId, row.RewardNum);
            // The reward is granted here, as an Activity source, before it is returned.
            RewardHelper.GetReward(reward, RewardSourceType.Activity);
            return reward;
        }

        /// <summary>
        /// The event is done and leaves the list.
        /// </summary>
        public void FinishEvent(CachedAdvEvent advEvent)
        {
            if (advEvent == null)
            {
                return;
            }
            // Matches by id, so an unknown id removes nothing but still saves and casts.
            CachedEventList.RemoveAll(e => e.Id == advEvent.Id);
            SaveAdventureData();
            Singleton<MessageManager>.Instance.CastEvent("Adventure", "RefreshCachedEvents");
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            CachedEventList.Clear();
            lastEventTicks = 0;
            nextEventId = 1;
        }

        public void SaveAdventureData()
        {
            // Without a current hero nothing is saved, locally or to the server.
            if (User.Me.CurHero == null)
            {
                return;
            }
            // A new list, so later changes to CachedEventList do not alter the saved object's
            // list.
            AdventureSaveData data = new AdventureSaveData { CachedEventList = new List<CachedAdvEvent>(CachedEventList), LastEventTicks = lastEventTicks };
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, data);
            Singleton<ServerDataManager>.Instance.SaveAdventureData(data);
        }

        void SetSaveData(AdventureSaveData data)
        {
            if (data == null)
            {
                return;
            }
            lastEventTicks = data.LastEventTicks;
            // A null list in the save becomes empty.
            CachedEventList = data.CachedEventList ?? new List<CachedAdvEvent>();
            nextEventId = 1;
            // Restarts ids above the highest loaded one; e.g. events 2 and 5 give nextEventId 6.
            CachedEventList.ForEach(delegate (CachedAdvEvent e) { nextEventId = Math.Max(nextEventId, e.Id + 1); });
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            SetSaveData(LocalSaveDataManager.Instance.LoadHeroData<AdventureSaveData>(SaveKey));
        }

        public void LoadAdventureDataFromServer(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "adventureData", "AdventureData");
            // When GetJson gives null, the current state is left as it is.
            if (json != null)
            {
                SetSaveData(JsonHelper.Deserialize<AdventureSaveData>(json));
            }
        }
    }
}

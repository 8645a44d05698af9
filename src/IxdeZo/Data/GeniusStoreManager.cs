/*
 * Keeps the genius store's counters and flags, resets the free draw on each daily refresh, and
 * saves locally and to the server. ShakeHand queues a callback with its button and sends
 * "shakeHand". Every "shakeHand" server message dequeues the oldest pending pair and runs the
 * callback with the button only when the reply reports success. Replies are matched to requests by
 * order alone, and a failed or malformed reply still uses up its pending entry.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// The genius draw store's state: today's free draw, the ten-draw free reward, draw counts
    /// and the ten-draw luck; plus the handshake with the server that every draw waits for.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class GeniusStoreManager : Singleton<GeniusStoreManager>
    {
        const string SaveKey = "_GeniusStoreData";

        /// <summary>
        /// Starts true, so a hero with no saved data has its free draw.
        /// </summary>
        public bool IsTodayFree = true;
        public bool IsTenFreeGet;
        public int GoldOnceTimes;
        public int GoldTenceTimes;
        public int GoldTenceLuckWeight;

        /// <summary>
        /// Draws waiting for the server's handshake reply, oldest first.
        /// </summary>
        Queue<KeyValuePair<Action<GameObject>, GameObject>> pendingHandshakes = new Queue<KeyValuePair<Action<GameObject>, GameObject>>();

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += DailyRefresh;
        }

        /// <summary>
        /// Runs on the server's daily refresh event. The store state is saved right away, so the
        /// restored free draw survives a reload.
        /// </summary>
        void DailyRefresh()
        {
            IsTodayFree = true;
            SaveGeniusStoreSaveData();
        }

        /// <summary>
        /// Asks the server ("shakeHand") before a draw; the draw runs when the server answers
        /// with success.
        /// </summary>
        public void ShakeHand(Action<GameObject> callback, GameObject btn)
        {
            // The pair is queued before sending, so the entry already exists whenever the reply
            // arrives.
            pendingHandshakes.Enqueue(new KeyValuePair<Action<GameObject>, GameObject>(callback, btn));
            JsonData json = new JsonData();
            // This needs a current hero, or the property read throws.
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("shakeHand", json, "shakeHand");
        }

        void OnServerMessage(string eventName, JsonData data)
        {
            // Other events, and a reply with nothing pending, are ignored.
            if (eventName != "shakeHand" || pendingHandshakes.Count == 0)
            {
                return;
            }
            KeyValuePair<Action<GameObject>, GameObject> pending = pendingHandshakes.Dequeue();
            // Missing data or a missing key counts as failure. For example, {"isSuccess":false}
            // dequeues the pair without running it. bool.Parse throws on a value whose text is not
            // "true" or "false" (any case), after the pair has already been dequeued.
            bool isSuccess = data != null && data.IsObject && data.ContainsKey("isSuccess") && bool.Parse(data["isSuccess"].ToString());
            if (isSuccess && pending.Key != null)
            {
                pending.Key(pending.Value);
            }
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            IsTodayFree = true;
            IsTenFreeGet = false;
            GoldOnceTimes = 0;
            GoldTenceTimes = 0;
            GoldTenceLuckWeight = 0;
        }

        public void SaveGeniusStoreSaveData()
        {
            if (User.Me.CurHero == null)
            {
                return;
            }
            // All five fields are written together, so a save always reflects the whole current
            // store state.
            GeniusStoreSaveData data = new GeniusStoreSaveData
            {
                goldOnceTimes = GoldOnceTimes,
                IsTodayFree = IsTodayFree,
                IsTenFreeGet = IsTenFreeGet,
                GoldTenceTimes = GoldTenceTimes,
                GoldTenceLuckWeight = GoldTenceLuckWeight
            };
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, data);
            Singleton<ServerDataManager>.Instance.SaveGeniusStoreData(data);
        }

        void SetSaveData(GeniusStoreSaveData data)
        {
            // Null data keeps every current value.
            if (data == null)
            {
                return;
            }
            GoldOnceTimes = data.goldOnceTimes;
            IsTodayFree = data.IsTodayFree;
            IsTenFreeGet = data.IsTenFreeGet;
            GoldTenceTimes = data.GoldTenceTimes;
            GoldTenceLuckWeight = data.GoldTenceLuckWeight;
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            SetSaveData(LocalSaveDataManager.Instance.LoadHeroData<GeniusStoreSaveData>(SaveKey));
        }

        public void LoadServerStoreData(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "geniusStoreData", "GeniusStoreData");
            // Without server JSON, the current store state is kept.
            if (json != null)
            {
                SetSaveData(JsonHelper.Deserialize<GeniusStoreSaveData>(json));
            }
        }
    }
}

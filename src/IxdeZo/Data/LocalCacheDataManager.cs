/*
 * Keeps a per-hero write-back cache of string-keyed values: UpdateLocalData stores values and
 * marks them dirty, and timers started by EnableCacheSaving flush dirty entries through
 * LocalSaveDataManager. Keys are persisted per hero UUID so InitCacheDataForHero can rebuild the
 * entries, and SaveTick stamps each saved key with a server-time tick that CheckTickConstant later
 * compares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using XLua;
using IxdeZo.AntiCheat;

namespace IxdeZo.Data
{
    /// <summary>
    /// IsDirty is cleared only after a successful Save, so several updates between flushes cause a
    /// single write.
    /// </summary>
    public class LocalCacheData
    {
        public string Key;
        public object Value;
        public bool IsDirty;

        public LocalCacheData(string key)
        {
            this.Key = key;
            this.Value = null;
            this.IsDirty = false;
        }

        /// <summary>
        /// If SaveData throws, IsDirty stays true and the next flush retries the same value.
        /// </summary>
        public void Save()
        {
            if (this.IsDirty)
            {
                LocalSaveDataManager.Instance.SaveData(this.Key, this.Value);
                this.IsDirty = false;
            }
        }

        public void UpdateValue(object value)
        {
            this.Value = value;
            this.IsDirty = true;
        }

        /// <summary>
        /// The tick is written under the current hero's UUID, while GetTimeTick takes the UUID as a
        /// parameter; keys never stamped read back a fixed default string.
        /// </summary>
        public void SaveTimeTick(string tick)
        {
            PlayerPrefsX.SetString(User.Me.CurHero.HeroUUID + this.Key + "_SaveTime", tick);
        }

        public string GetTimeTick(string uuid)
        {
            return PlayerPrefsX.GetString(uuid + this.Key + "_SaveTime", "1483200000");
        }
    }

    [Hotfix(HotfixFlag.Stateless)]
    public class LocalCacheDataManager : MonoSingleton<LocalCacheDataManager>
    {
        public Dictionary<string, LocalCacheData> CacheDataList = new Dictionary<string, LocalCacheData>();
        public bool IsEnabled;

        public bool IsConstant;
        public string Tick;
        /// <summary>
        /// Persisted by SaveKeyList each time a new key is added.
        /// </summary>
        public List<string> KeyList = new List<string>();

        /// <summary>
        /// Discards every entry, dirty or not, and recreates clean, empty ones for the keys stored
        /// for that UUID.
        /// </summary>
        public void InitCacheDataForHero(string uuid)
        {
            LoadKeyList(uuid);
            InitCacheDataList();
        }

        /// <summary>
        /// Tick becomes the first stored tick that is not the default string, and any later
        /// differing tick sets IsConstant false. Example, in dictionary order: default, 100, 100
        /// gives true with Tick 100; 100, default gives false; no keys gives true with Tick left at
        /// the default.
        /// </summary>
        public void CheckTickConstant(string uuid)
        {
            InitCacheDataForHero(uuid);

            IsConstant = true;
            Tick = "1483200000";

            foreach(var cacheData in CacheDataList.Values)
            {
                if(Tick == "1483200000")
                {
                    Tick = cacheData.GetTimeTick(uuid);
                }
                else
                {
                    string curTick = cacheData.GetTimeTick(uuid);
                    if(curTick != Tick)
                    {
                        IsConstant = false;
                        break;
                    }
                }
            }
        }

        public void SetServerDataTick(string tick)
        {
            var message = new JsonData();
            message["heroUUID"] = User.Me.CurHero.HeroUUID;
            message["tick"] = tick;

            ServerManager.Instance.Send("setDataTick", message);
        }

        /// <summary>
        /// A new key is saved to the key list at once, so it survives a reload even though its
        /// value is written only on the next flush.
        /// </summary>
        public void UpdateLocalData(string key, object value)
        {
            if (!this.CacheDataList.ContainsKey(key))
            {
                CacheDataList.Add(key, new LocalCacheData(key));
            }
            if(!this.KeyList.Contains(key))
            {
                this.KeyList.Add(key);
                SaveKeyList();
            }
            
            this.CacheDataList[key].UpdateValue(value);
        }

        /// <summary>
        /// Starts both timers at most once; each fires immediately, then every CacheInterval or
        /// CacheTickInterval seconds.
        /// </summary>
        public void EnableCacheSaving()
        {
            if(!this.IsEnabled)
            {
                IsEnabled = true;
                InvokeRepeating("SaveLocalData", 0, MonoSingleton<UniData>.Instance.CacheInterval);
                InvokeRepeating("SaveTick", 0, MonoSingleton<UniData>.Instance.CacheTickInterval);
            }
        }

        /// <summary>
        /// There is no game-start check or exception handling here, so one failing entry stops the
        /// loop and the exception propagates.
        /// </summary>
        public void SaveImmediately()
        {
            if(GameManager.BlockGame)
            {
                return;
            }

            foreach(var cacheData in this.CacheDataList.Values)
            {
                cacheData.Save();
            }
        }

        /// <summary>
        /// A failing entry is logged, reported to AntiCheatManager and flags the hero as needing
        /// server data; the remaining entries still save.
        /// </summary>
        public void SaveLocalData()
        {
            if(!GameManager.IsGameStart || GameManager.BlockGame)
            {
                return;
            }

            foreach(var cacheData in this.CacheDataList.Values)
            {
                try
                {
                    cacheData.Save();
                }
                catch (Exception e)
                {
                    Debug.Log("异常key = " + cacheData.Key);
                    Debug.Log (e.ToString ());
                    MonoSingleton<AntiCheatManager>.Instance.SendSuspection("异常key = " + cacheData.Key + "  ----- ex = " + e.ToString());
                    PlayerPrefsX.SetBool(User.Me.CurHero.BaseKey + "_needServerData", true);
                }
            }
        }

        /// <summary>
        /// Entries that throw keep their old tick, yet the new tick is still sent to the server.
        /// </summary>
        public void SaveTick()
        {
            if(!GameManager.IsGameStart || GameManager.BlockGame)
            {
                return;
            }

            string tick = TimeHelper.DateTimeToTimeStamp(ServerManager.Instance.CurrentServerTime);
            
            foreach(var cacheData in this.CacheDataList.Values)
            {
                try
                {
                    cacheData.Save();
                }
                catch (Exception e)
                {
                    Debug.Log("异常key = " + cacheData.Key);
                    Debug.Log (e.ToString ());
                    MonoSingleton<AntiCheatManager>.Instance.SendSuspection("异常key = " + cacheData.Key + "  ----- ex = " + e.ToString());
                    PlayerPrefsX.SetBool(User.Me.CurHero.BaseKey + "_needServerData", true);
                    continue;
                }
                cacheData.SaveTimeTick(tick);
            }         
            SetServerDataTick(tick);
        }

        void SaveKeyList()
        {
            PlayerPrefsX.SetStringArray(User.Me.CurHero.HeroUUID + "_CacheKeyList", this.KeyList.ToArray());
        }

        /// <summary>
        /// An empty list results when nothing is stored for the UUID.
        /// </summary>
        void LoadKeyList(string uuid)
        {
            this.KeyList.Clear();

            if (PlayerPrefs.HasKey(uuid + "_CacheKeyList"))
            {
                KeyList = PlayerPrefsX.GetStringArray(uuid + "_CacheKeyList").ToList();
            }
        }

        void InitCacheDataList()
        {
            CacheDataList.Clear();

            foreach (string key in this.KeyList)
            {
                CacheDataList.Add(key, new LocalCacheData(key));
            }
        }
    }
}

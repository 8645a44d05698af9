/*
 * Wraps PlayerPrefs-style storage for game-wide and per-hero values. It is a lazily created
 * singleton that reads itself back from the "_LocalDataConfig" entry when that entry exists, which
 * restores the key list and version that SaveData writes. Hero-scoped methods put the current
 * hero's BaseKey in front of each key. SaveHeroData goes through LocalCacheDataManager, the typed
 * Save and Load methods call PlayerPrefsX directly, and the generic loaders use DBHelper.
 */
using IxdeZo.Data;
using IxdeZo.Utils;
using LitJson;
using FensaVel;
using FensaVel.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IxdeZo
{
    public class LocalSaveDataManager
    {
        private static LocalSaveDataManager _instance;
        public static LocalSaveDataManager Instance
        {
            get
            {
                // The first access decides the instance: a stored config is loaded, otherwise a
                // new one starts with DataVersion 0 and no keys.
                if (LocalSaveDataManager._instance == null)
                {
                    if (PlayerPrefsX.HasKey("_LocalDataConfig"))
                        LocalSaveDataManager._instance = MonoSingleton<DBHelper>.Instance.LoadPlayerPref<LocalSaveDataManager>("_LocalDataConfig");
                    else
                        LocalSaveDataManager._instance = new LocalSaveDataManager();

                }
                return LocalSaveDataManager._instance;
            }
        }

        public int DataVersion { get; set; }

        public string GameVersion { get { return "1.0"; } }

        public List<string> DataKeyList = new List<string>();

        /// <summary>
        /// Read on every call, so hero-scoped keys follow whichever hero is current at that moment;
        /// for example, BaseKey "h1" with key "gold" gives "h1gold".
        /// </summary>
        public string BaseKey
        {
            get { return User.Me.CurHero.BaseKey; }
        }

        public void SaveHeroData(string dataKey, System.Object value)
        {
            MonoSingleton<LocalCacheDataManager>.Instance.UpdateLocalData(BaseKey + dataKey, value);
        }

        public T LoadHeroData<T>(string key) where T : class
        {
            return LoadData<T>(BaseKey + key);
        }

        /// <summary>
        /// Checks the prefixed key in PlayerPrefsX directly, not through the cache that
        /// SaveHeroData writes to.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return PlayerPrefsX.HasKey(BaseKey + key);
        }

        public List<T> LoadHeroDataList<T>(string key) where T : class
        {
            return LoadDataList<T>(BaseKey + key);
        }

        /// <summary>
        /// Writes without the hero prefix. It records the key once in DataKeyList, writes the
        /// value, increments DataVersion and rewrites the whole manager under "_LocalDataConfig",
        /// so each call makes two writes.
        /// </summary>
        public void SaveData(string dataKey, System.Object value)
        {
            if (!DataKeyList.Contains(dataKey))
            {
                this.DataKeyList.Add(dataKey);
            }

            MonoSingleton<DBHelper>.Instance.SavePlayerPrefs(dataKey, value);
            DataVersion++;
            MonoSingleton<DBHelper>.Instance.SavePlayerPrefs("_LocalDataConfig", this);
        }

        public void SaveString(string dataKey, string value)
        {
            PlayerPrefsX.SetString(BaseKey + dataKey, value);
        }

        public void SaveFloat(string dataKey, float value)
        {
            PlayerPrefsX.SetFloat(BaseKey + dataKey, value);
        }

        public void SaveBool(string dataKey, bool value)
        {
            PlayerPrefsX.SetBool(BaseKey + dataKey, value);
        }

        /// <summary>
        /// A missing key reads as an empty string.
        /// </summary>
        public string LoadString(string dataKey)
        {
            return PlayerPrefsX.GetString(BaseKey + dataKey, string.Empty);
        }

        public float LoadFloat(string dataKey)
        {
            return PlayerPrefsX.GetFloat(BaseKey + dataKey);
        }

        public bool LoadBool(string dataKey)
        {
            return PlayerPrefsX.GetBool(BaseKey + dataKey);
        }

        public void SaveDateTime(string dataKey, DateTime value)
        {
            PlayerPrefsX.SetDateTime(BaseKey + dataKey, value);
        }

        public DateTime LoadDateTime(string dataKey)
        {
            return PlayerPrefsX.GetDateTime(BaseKey + dataKey);
        }

        public T LoadData<T>(string key) where T : class
        {
            return MonoSingleton<DBHelper>.Instance.LoadPlayerPref<T>(key);
        }

        public List<T> LoadDataList<T>(string key) where T : class
        {
            return MonoSingleton<DBHelper>.Instance.LoadPlayerPrefs<T>(key);
        }
    }
}

/*
 * Defines a serializable entry holding a key with Chinese and English text, and a wrapper that
 * indexes those two texts by Language.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo
{
    [Serializable]
    public class LocalizationData
    {
        public string Key;
        public string Chinese;
        public string English;
    }

    public class LocalizationDataInfo
    {
        public string Key;
        public Dictionary<Language, string> DataDic = new Dictionary<Language, string>();

        public LocalizationDataInfo(LocalizationData localData)
        {
            this.Key = localData.Key;
            this.DataDic.Clear();
            this.DataDic.Add(Language.Chinese, localData.Chinese);
            this.DataDic.Add(Language.English, localData.English);
        }

        /// <summary>
        /// Only Chinese and English are added in the constructor, so the dictionary indexer throws
        /// KeyNotFoundException for any other Language value.
        /// </summary>
        public string GetData(Language lang)
        {
            return DataDic[lang];
        }
    }
}

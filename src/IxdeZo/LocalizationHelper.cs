/*
 * Builds two key-to-text tables from serialized localization lists and resolves keys against the
 * current language. InitNecessaryData fills the small always-available table and sets Chinese,
 * while InitLocalData fills the main table from the many lists on the LocalData singleton.
 * GetLocalText checks the main table first, then the necessary one, and falls back to the key
 * itself. SetLanguage and ChangeLanguage broadcast a "ChangeLanguage" message on the
 * "Localization" channel so that listeners such as UILocalLabel can refresh their text.
 */
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.Misc;
using UnityEngine;


namespace IxdeZo
{
    public class LocalizationHelper : Singleton<LocalizationHelper>
    {

        #region Fields

        private const Language _defaultLanguage = Language.Chinese;

        /// <summary>
        /// Holds the enum's default value until InitNecessaryData, Uninit or one of the language
        /// setters assigns it.
        /// </summary>
        private Language _curLanguage;

        /// <summary>
        /// Main table, rebuilt by InitLocalData and emptied by Uninit.
        /// </summary>
        private Dictionary<string, LocalizationDataInfo> _dataList
            = new Dictionary<string, LocalizationDataInfo>();

        /// <summary>
        /// Always-available table; Uninit does not clear it, so these texts keep resolving after
        /// the main table is dropped.
        /// </summary>
        private Dictionary<string, LocalizationDataInfo> _necessaryDataList
            = new Dictionary<string, LocalizationDataInfo>();

        #endregion

        #region Properties

        public Language CurLanguage
        {
            get { return _curLanguage; }
        }

        #endregion
        
        #region Public Method

        public LocalizationHelper()
        {

        }

        /// <summary>
        /// Lists are loaded in the order shown and the first entry for a key wins, so a key found
        /// in both the task list and a later list resolves to the task text.
        /// </summary>
        public void InitLocalData()
        {
            _dataList.Clear();
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationTaskData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationItemData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationAdvData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationEquipData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationJewelData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationPetData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationMapNameData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationSkillData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationGeniusData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationArtiFashionData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationActivityRankData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationCSData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationCSData_JG);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationCSData_Old);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationCSData_Hypnus);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationPrefabData);
            InitializeLocalizationData(MonoSingleton<LocalData>.Instance.LocalizationPrefabData_Hypnus);
        }

        public void InitNecessaryData()
        {
            // 一定数量的文本永久不会改变，主要是包括加载界面、Debug文本这类使用频率较高的文本
            this._curLanguage = Language.Chinese;
            this._necessaryDataList.Clear();
            //如果加载的多语言长数据，需要预实例出来免得加载读取Json很慢
            GameObject l = GameObject.Instantiate(Resources.Load("LocalData/LocalizationNecessary")) as GameObject;
            InitializeNecessaryLocalizationData(MonoSingleton<LocalizationNecessary>.Instance.LocalizationNecessaryData);
            InitializeNecessaryLocalizationData(MonoSingleton<LocalizationNecessary>.Instance.LocalizationPrefabNecessary);
        }

        /// <summary>
        /// Resets the language to Chinese without broadcasting a change event, so labels already on
        /// screen keep their current text until the next change.
        /// </summary>
        public void Uninit()
        {
            this._curLanguage = Language.Chinese;
            this._dataList.Clear();
        }

        /// <summary>
        /// A key present in both tables resolves from the main table. A missing key is logged and
        /// returned unchanged, so "ui_ok" comes back as "ui_ok" and the UI shows the raw key.
        /// </summary>
        public string GetLocalText(string key)
        {
            if (_dataList.ContainsKey(key))
            {
                return _dataList[key].GetData(_curLanguage);
            }

            if (_necessaryDataList.ContainsKey(key))
            {
                return _necessaryDataList[key].GetData(_curLanguage);
            }

            Debug.Log("no such key :" + key);
            return key;
        }

        /// <summary>
        /// Unlike ChangeLanguage, this always broadcasts the event, even when the language is
        /// unchanged.
        /// </summary>
        public void SetLanguage(Language newLang)
        {
            _curLanguage = newLang;
            MessageManager.Instance.CastEvent("Localization", "ChangeLanguage");
        }

        public void ChangeLanguage(Language newLang)
        {
            if (newLang != _curLanguage)
            {
                _curLanguage = newLang;
                MessageManager.Instance.CastEvent("Localization", "ChangeLanguage");
            }
        }

        #endregion

        #region Static Method

        /// <summary>
        /// Every overload resolves the tag through GetLocalText on the singleton. The overloads
        /// with arguments then pass the text to string.Format, so a text "Level {0}" with arg0 set
        /// to 5 gives "Level 5".
        /// </summary>
        public static string FormatString(string formatTag)
        {
            return Instance.GetLocalText(formatTag);
        }

        public static string FormatString(string formatTag, object arg0)
        {
            return string.Format(Instance.GetLocalText(formatTag), arg0);
        }

        public static string FormatString(string formatTag, object arg0, object arg1)
        {
            return string.Format(Instance.GetLocalText(formatTag), arg0, arg1);
        }

        public static string FormatString(string formatTag, object arg0, object arg1, object arg2)
        {
            return string.Format(Instance.GetLocalText(formatTag), arg0, arg1, arg2);
        }

        public static string FormatString(string formatTag, params object[] args)
        {
            return string.Format(Instance.GetLocalText(formatTag), args);
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Duplicate keys, within one list or across lists, are skipped without notice and the
        /// first occurrence stays.
        /// </summary>
        private void InitializeLocalizationData(List<LocalizationData> dataList)
        {
            for (int i = 0; i < dataList.Count; ++i)
            {
                LocalizationDataInfo dataInfo = new LocalizationDataInfo(dataList[i]);
                if (!_dataList.ContainsKey(dataInfo.Key))
                {
                    _dataList.Add(dataInfo.Key, dataInfo);
                }
            }
        }

        void InitializeNecessaryLocalizationData(List<IxdeZo.LocalizationData> neceDataList)
        {
            for (int i = 0; i < neceDataList.Count; ++i)
            {
                LocalizationDataInfo dataInfo = new LocalizationDataInfo(neceDataList[i]);
                if (!_necessaryDataList.ContainsKey(dataInfo.Key))
                {
                    _necessaryDataList.Add(dataInfo.Key, dataInfo);
                }
            }
        }
        #endregion
    }
}

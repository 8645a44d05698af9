// The game's guide manager: module unlocks by best stage, the guides (stage, first-open, event) with their saved state, and the guide overlay panel.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.Data;
using LitJson;
using UnityEngine;

namespace FensaVel.Guider
{
    /// <summary>
    /// Holds every guide built from the local tables, plus at most one running guide. InitLocalData
    /// must run before Load or LoadGuiderServerData, because ApplySaveData only updates guides
    /// already in the lists.
    /// </summary>
    public class GuiderManager : Singleton<GuiderManager>
    {
        /// <summary>
        /// Keyed by module, so a later table row for the same module replaces an earlier one.
        /// </summary>
        public Dictionary<ModuleEnum, ModuleUnlockInfo> AllModuleUnlockData = new Dictionary<ModuleEnum, ModuleUnlockInfo>();
        public List<SoftGuider> SoftGuiderList = new List<SoftGuider>();
        public List<FirstOpenGuider> FOGuiderList = new List<FirstOpenGuider>();
        public List<EventTriggerGuider> EventGuiderList = new List<EventTriggerGuider>();

        private Transform guiderPanel;
        /// <summary>
        /// The guide now running. While it is set, StartGuider ignores every other guide. It is
        /// cleared when the guide ends or by InitNewHeroData.
        /// </summary>
        private BaseGuider runningGuider;

        /// <summary>The modules the hero's best stage has unlocked.</summary>
        public List<ModuleEnum> UnlockedModuleList
        {
            get
            {
                List<ModuleEnum> list = new List<ModuleEnum>();
                int maxStage = (int)Singleton<GameStatisticsData>.Instance.MaxStage;
                foreach (ModuleUnlockInfo info in AllModuleUnlockData.Values)
                {
                    // Unlocking is inclusive: a best stage of 10 unlocks a module whose
                    // UnlockStage is 10.
                    if (maxStage >= info.UnlockStage)
                    {
                        list.Add(info.Module);
                    }
                }
                return list;
            }
        }

        /// <summary>The panel (under the UI root, above the windows) that holds a guide step's overlay.</summary>
        public Transform GuiderPanel
        {
            get
            {
                // The panel is made lazily once the UI root exists. Before that this returns null,
                // which is why StartGuider checks it.
                if (guiderPanel == null && MMUIManager.UIRoot != null)
                {
                    GameObject go = new GameObject("GuiderPanel");
                    go.transform.SetParent(MMUIManager.UIRoot.transform);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.AddComponent<UIPanel>();
                    // The panel starts inactive, and StartGuider's end callback makes it inactive
                    // again after each guide.
                    go.SetActive(false);
                    guiderPanel = go.transform;
                }
                return guiderPanel;
            }
        }

        /// <summary>Reads the module unlock table and builds every guide from its rows.</summary>
        [SingletonData("Init")]
        public override void InitLocalData()
        {
            // Each collection is cleared before it is rebuilt, so running init again does not
            // duplicate modules or guides.
            AllModuleUnlockData.Clear();
            foreach (ModuleUnlockData data in MonoSingleton<LocalData>.Instance.ModuleUnlockDataList)
            {
                ModuleUnlockInfo info = new ModuleUnlockInfo(data);
                AllModuleUnlockData[info.Module] = info;
            }
            SoftGuiderList.Clear();
            foreach (SoftGuiderData data in MonoSingleton<LocalData>.Instance.SoftGuiderDataList)
            {
                SoftGuiderList.Add(new SoftGuider(data));
            }
            FOGuiderList.Clear();
            foreach (FirstOpenGuiderData data in MonoSingleton<LocalData>.Instance.FOGuiderDataList)
            {
                FOGuiderList.Add(new FirstOpenGuider(data));
            }
            EventGuiderList.Clear();
            foreach (EventTriggerGuiderData data in MonoSingleton<LocalData>.Instance.EventTriggerGuiderDataList)
            {
                EventGuiderList.Add(new EventTriggerGuider(data));
            }
        }

        /// <summary>Window opens start first-open and stage guides; "Data" event keys start event guides.</summary>
        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<MMUIManager>.Instance.UIWindowEvent += OnUIWindowEvent;
            Singleton<MessageManager>.Instance.AddListener(OnDataEvent, "Data");
        }

        /// <summary>A new hero has done no guide.</summary>
        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            // Forgetting the running guide lets the new hero's first due guide start instead of
            // being blocked.
            runningGuider = null;
            foreach (BaseGuider guider in AllGuiders())
            {
                guider.IsFinished = false;
            }
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            // A null list from the local save leaves every guide's state as it is, because
            // ApplySaveData returns early.
            ApplySaveData(LocalSaveDataManager.Instance.LoadHeroDataList<GuiderSaveData>("_GuiderSaveData"));
        }

        /// <summary>Takes the guides' state from the server's recovery data ("guiderData").</summary>
        public void LoadGuiderServerData(JsonData data)
        {
            // If either key is missing, the current guide state is kept.
            if (!data.Contains("guiderData") || !data["guiderData"].Contains("GuiderData"))
            {
                return;
            }
            // The nested GuiderData value is turned back into JSON text and parsed as a list of
            // GuiderSaveData.
            ApplySaveData(JsonHelper.JsonToClasses<GuiderSaveData>(data["guiderData"]["GuiderData"].ToString()));
        }

        /// <summary>Saves every guide's state locally and to the server.</summary>
        public void Save()
        {
            // The list holds one entry per guide, finished or not, in the order soft, first-open,
            // event.
            List<GuiderSaveData> list = new List<GuiderSaveData>();
            foreach (BaseGuider guider in AllGuiders())
            {
                list.Add(guider.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("_GuiderSaveData", list);
            // The same list goes to the local save and to the server.
            Singleton<ServerDataManager>.Instance.SaveGuiderData(list);
        }

        /// <summary>Starts a stage guide that is now due on a window already open.</summary>
        public void Refresh()
        {
            // Starts at most one guide: the first due one in SoftGuiderList order. Priority is not
            // compared here, unlike in OnUIWindowEvent.
            int maxStage = (int)Singleton<GameStatisticsData>.Instance.MaxStage;
            foreach (SoftGuider guider in SoftGuiderList)
            {
                if (!guider.IsFinished && maxStage >= guider.TriggerStage && Singleton<MMUIManager>.Instance.IsWindowOpen(guider.RelateKeyPage))
                {
                    StartGuider(guider);
                    return;
                }
            }
        }

        /// <summary>How many guides are finished.</summary>
        public int CountFiniedGuider()
        {
            int count = 0;
            foreach (BaseGuider guider in AllGuiders())
            {
                if (guider.IsFinished)
                {
                    count++;
                }
            }
            return count;
        }

        private void OnUIWindowEvent(string eventName, MMUIWindowInfo window)
        {
            // Only "OpenPage" events are handled, and nothing happens before a hero is loaded.
            if (eventName != "OpenPage" || User.Me.CurHero == null)
            {
                return;
            }
            BaseGuider best = null;
            foreach (FirstOpenGuider guider in FOGuiderList)
            {
                // Picks the highest Priority among unfinished first-open guides for this window.
                // The comparison is strict, so on a tie the earlier guide in the list stays.
                if (!guider.IsFinished && guider.KeyPage == window.WindowKeyName && (best == null || guider.Priority > best.Priority))
                {
                    best = guider;
                }
            }
            int maxStage = (int)Singleton<GameStatisticsData>.Instance.MaxStage;
            foreach (SoftGuider guider in SoftGuiderList)
            {
                // A stage guide replaces the first-open pick only with a strictly higher Priority.
                // For example, a first-open guide with priority 5 beats a due stage guide with
                // priority 5.
                if (!guider.IsFinished && guider.RelateKeyPage == window.WindowKeyName && maxStage >= guider.TriggerStage
                    && (best == null || guider.Priority > best.Priority))
                {
                    best = guider;
                }
            }
            // The chosen guide can still be dropped by StartGuider if another guide is running.
            if (best != null)
            {
                StartGuider(best);
            }
        }

        private void OnDataEvent(string key, Hashtable hash)
        {
            if (User.Me.CurHero == null)
            {
                return;
            }
            foreach (EventTriggerGuider guider in EventGuiderList)
            {
                // Starts the first unfinished event guide whose EventKey equals the event key.
                // Priority plays no part here.
                if (!guider.IsFinished && guider.EventKey == key)
                {
                    StartGuider(guider);
                    return;
                }
            }
        }

        /// <summary>Runs a guide unless one is running (one without steps ends at once); when it ends the overlay hides and the state is saved.</summary>
        private void StartGuider(BaseGuider guider)
        {
            // One guide runs at a time. A refused guide is not queued; it can only start on a
            // later window open, event or Refresh.
            if (runningGuider != null)
            {
                return;
            }
            // runningGuider is set before Start because a guide without steps calls the end
            // callback inside Start, which then clears it at once.
            runningGuider = guider;
            guider.Start(() =>
            {
                runningGuider = null;
                if (GuiderPanel != null)
                {
                    GuiderPanel.gameObject.SetActive(false);
                }
                // Saving after each guide ends stores its IsFinished flag locally and on the
                // server.
                Save();
            });
        }

        private void ApplySaveData(List<GuiderSaveData> saveList)
        {
            if (saveList == null)
            {
                return;
            }
            foreach (GuiderSaveData saveData in saveList)
            {
                // Each saved entry is matched by id against every guide. Entries with unknown ids
                // change nothing. When two entries share an id, the later one wins, and guides of
                // different kinds with the same id all take the value.
                foreach (BaseGuider guider in AllGuiders())
                {
                    if (guider.GuiderId == saveData.GuiderId)
                    {
                        guider.IsFinished = saveData.IsFinished;
                    }
                }
            }
        }

        /// <summary>
        /// Yields lazily in the order soft, first-open, event, so the lists must not be changed
        /// while a caller is looping over it.
        /// </summary>
        private IEnumerable<BaseGuider> AllGuiders()
        {
            foreach (SoftGuider guider in SoftGuiderList)
            {
                yield return guider;
            }
            foreach (FirstOpenGuider guider in FOGuiderList)
            {
                yield return guider;
            }
            foreach (EventTriggerGuider guider in EventGuiderList)
            {
                yield return guider;
            }
        }
    }
}

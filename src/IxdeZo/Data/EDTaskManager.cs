/*
 * Tracks the current hero's tasks in stages. InitLocalData builds the templates once and gathers
 * the data keys each kind of task listens to; InitNewHeroData, LoadData or LoadServerSaveData then
 * build the hero's lists from those templates plus saved state. Game events on the Data and Stage
 * channels push progress into matching tasks by key. ReceiveTask pays a finished task and Save
 * writes all three lists. A server daily refresh, or an account reset that asks for it, starts the
 * daily part over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel.UI;

namespace IxdeZo.Data
{
    /// <summary>
    /// Daily tasks, liveness chests and achievements of the current hero.
    /// The All* lists are the templates read from LocalData; the Current* lists are the hero's own
    /// copies. Daily task progress feeds TotalLiveness, which is the value of every chest task.
    /// Saved locally under "AchievementTaskData", "DailyTaskData", "ChestTaskData" and to the
    /// server by ServerDataManager.SaveTaskData (recoveryData["taskData"] {Achievement, Daily, Chest}).
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class EDTaskManager : Singleton<EDTaskManager>
    {
        /// <summary>
        /// Templates refilled by InitLocalData. The Current lists are rebuilt from them, so a saved
        /// task with no template row never reaches the hero.
        /// </summary>
        public List<DailyTaskInfo> AllDailyTaskInfo = new List<DailyTaskInfo>();
        public List<ChestTaskInfo> AllChestTaskInfo = new List<ChestTaskInfo>();
        public List<AchievementTaskInfo> AllAchievementTaskInfo = new List<AchievementTaskInfo>();

        public List<DailyTaskInfo> CurrentDailyTaskInfo = new List<DailyTaskInfo>();
        public List<ChestTaskInfo> CurrentChestTaskInfo = new List<ChestTaskInfo>();
        public List<AchievementTaskInfo> CurrentAchivementTaskInfo = new List<AchievementTaskInfo>();

        /// <summary>
        /// Every data key that any daily or achievement template listens to. DataEventHandler
        /// checks these first, so an event with an unrelated key skips the task loops.
        /// </summary>
        private readonly HashSet<string> dailyTaskKeys = new HashSet<string>();
        private readonly HashSet<string> achievementTaskKeys = new HashSet<string>();

        private bool newFinishTask;
        /// <summary>
        /// Backing field of TotalLiveness; only the property setter also refreshes the chests.
        /// </summary>
        private int totalLiveness;

        /// <summary>
        /// Set whenever a task's progress changed; the task red point reads the counts below.
        /// </summary>
        public bool NewFinishTask
        {
            get { return newFinishTask; }
            set { newFinishTask = value; }
        }

        /// <summary>
        /// Liveness gathered today from claimed daily tasks; every chest task follows it.
        /// </summary>
        public int TotalLiveness
        {
            get { return totalLiveness; }
            set
            {
                totalLiveness = value;
                // Each chest refreshes against the new total, so the chest list has to be filled
                // before this runs.
                foreach (ChestTaskInfo chest in CurrentChestTaskInfo)
                {
                    chest.RefreshData(totalLiveness);
                }
            }
        }

        /// <summary>Achievements that are complete but not yet claimed.</summary>
        public int AchievementAvailableNum
        {
            get { return CurrentAchivementTaskInfo.FindAll(t => t.ThisTaskCompleteType == TaskCompleteType.Complete).Count; }
        }

        /// <summary>Daily tasks and liveness chests that are complete but not yet claimed.</summary>
        public int DailyAvailableNum
        {
            get
            {
                return CurrentDailyTaskInfo.FindAll(t => t.ThisTaskCompleteType == TaskCompleteType.Complete).Count
                    + CurrentChestTaskInfo.FindAll(t => t.ThisTaskCompleteType == TaskCompleteType.Complete).Count;
            }
        }

        #region Init
        [SingletonDataAttribute("Init", "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData")]
        public override void InitLocalData()
        {
            // The template lists and both key sets are cleared first, so running this again adds
            // no duplicates.
            AllDailyTaskInfo.Clear();
            AllChestTaskInfo.Clear();
            AllAchievementTaskInfo.Clear();
            dailyTaskKeys.Clear();
            achievementTaskKeys.Clear();

            LocalData localData = LocalData.Instance;

            foreach (DailyTaskData data in localData.DailyTaskDataList)
            {
                DailyTaskInfo info = new DailyTaskInfo(data);
                AllDailyTaskInfo.Add(info);
                // Daily keys are gathered from the templates, not from the hero's copies.
                info.dataKeyArray.ForEach(k => dailyTaskKeys.Add(k));
            }

            foreach (ChestTaskData data in localData.ChestTaskDataList)
            {
                AllChestTaskInfo.Add(new ChestTaskInfo(data));
            }

            // Rows of one achievement share the ID and differ by Level.
            foreach (AchievementTaskData data in localData.AchievementTaskDataList)
            {
                // Rows (ID 4, Level 1) and (ID 4, Level 2) give one AchievementTaskInfo, and
                // AddAchievementTaskInfo adds the second row to it. Data keys are taken only from
                // the first row met for each ID.
                AchievementTaskInfo info = AllAchievementTaskInfo.Find(t => t.ID == data.ID);
                if (info == null)
                {
                    info = new AchievementTaskInfo(data);
                    AllAchievementTaskInfo.Add(info);
                    info.dataKeyArray.ForEach(k => achievementTaskKeys.Add(k));
                }
                else
                {
                    info.AddAchievementTaskInfo(data);
                }
            }
        }

        [SingletonDataAttribute("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
            // Stage events go to the same handler, so stage progress counts toward tasks whose
            // keys name it.
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Stage");

            // The account reset, when it asks for it, and the server's daily refresh both lead to
            // ResetDailyTask.
            Singleton<AccountManager>.Instance.ResetEvent += HandleResetEvent;
            MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += ResetDailyTask;
        }

        [SingletonDataAttribute("NewHeroData")]
        public override void InitNewHeroData()
        {
            CurrentAchivementTaskInfo.Clear();
            foreach (AchievementTaskInfo info in AllAchievementTaskInfo)
            {
                // Each hero needs its own level and received flag, so the per-level tables are
                // shared but the state is not.
                AchievementTaskInfo copy = info.GetCopy();
                // A new hero starts every achievement at level 1, unclaimed.
                copy.LoadSaveData(new AchievementTaskSaveData { ID = info.ID, CurrentLevel = 1, IsReceved = false });
                CurrentAchivementTaskInfo.Add(copy);
            }

            // With no save lists, every daily task and chest starts at zero and unclaimed, and
            // TotalLiveness becomes 0.
            BuildDailyTasks(null, null);
            // Achievement values are then read from the current game state, and the chests are
            // refreshed.
            RefreshData();
        }
        #endregion

        #region Events
        private void DataEventHandler(string key, Hashtable hash)
        {
            // Events without a key are ignored.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // The new value rides in the hash under "newValue"; it is null when there is no hash
            // or no such entry.
            object value = (hash != null && hash.ContainsKey("newValue")) ? hash["newValue"] : null;

            if (dailyTaskKeys.Contains(key))
            {
                foreach (DailyTaskInfo task in CurrentDailyTaskInfo)
                {
                    // Claimed daily tasks, and tasks that don't listen to this key, take nothing.
                    if (task.IsReceived || !task.dataKeyArray.Contains(key))
                    {
                        continue;
                    }

                    // Only an AddTimes task can count an event that carries no value; the other
                    // kinds need a number and skip it.
                    if (value == null && task.TheDataGetType != DataGetType.AddTimes)
                    {
                        continue;
                    }

                    // Daily tasks get the value as an int through ToIntObject.
                    task.GetData(ToIntObject(value), key);
                }
            }

            if (achievementTaskKeys.Contains(key))
            {
                foreach (AchievementTaskInfo task in CurrentAchivementTaskInfo)
                {
                    if (task.dataKeyArray.Contains(key))
                    {
                        // Achievements get the raw value, null included, and claimed ones are not
                        // skipped here.
                        task.GetData(value, key);
                    }
                }
            }
        }

        /// <summary>
        /// Makes an event value usable as an int. Null and ints pass through, and other values
        /// whose text parses as an int become that int, so "12" gives 12. Anything else counts as
        /// 1, so a value of 2.5 adds as 1.
        /// </summary>
        private static object ToIntObject(object value)
        {
            if (value == null || value is int)
            {
                return value;
            }

            int result;
            if (int.TryParse(value.ToString(), out result))
            {
                return result;
            }

            return 1;
        }

        private void HandleResetEvent(JsonData data)
        {
            // Resets the daily tasks only for an object with a "needRefreshCommonData" entry that
            // parses as true; both a JSON true and the text "true" parse.
            if (data != null && data.IsObject && ((IDictionary)data).Contains("needRefreshCommonData"))
            {
                bool needRefresh;
                if (bool.TryParse(data["needRefreshCommonData"].ToString(), out needRefresh) && needRefresh)
                {
                    ResetDailyTask();
                }
            }
        }

        /// <summary>
        /// New day: daily tasks and chests start over and the liveness goes back to zero.
        /// Achievements are kept.
        /// </summary>
        public void ResetDailyTask()
        {
            // Calling BuildDailyTasks with no save lists does the reset. Achievements survive
            // because it only rebuilds the daily and chest lists.
            BuildDailyTasks(null, null);
            // Saved at once so the reset state reaches local storage and the server.
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "DailyTaskReset");
        }
        #endregion

        #region Receive
        /// <summary>
        /// Pays a completed task's reward; incomplete or already claimed tasks are ignored.
        /// </summary>
        public void ReceiveTask(BaseTaskInfo task)
        {
            // Only a Complete task can be claimed; a null task or any other state returns without
            // a change.
            if (task == null || task.ThisTaskCompleteType != TaskCompleteType.Complete)
            {
                return;
            }

            task.FinishTask();

            AchievementTaskInfo achievement = task as AchievementTaskInfo;
            if (achievement != null)
            {
                // The next level starts from the current game value.
                TaskDataHelper.SetRefreshTaskValue(achievement);
            }

            // All three lists are saved after each claim, locally and to the server.
            Save();

            // Listeners get the claimed task's ID under "newValue". Being a Data event, it also
            // reaches DataEventHandler, where it counts for any task listening to "ReceiveTask".
            Singleton<MessageManager>.Instance.CastEvent("Data", "ReceiveTask", MMUIHelper.Hash(new object[] { "newValue", task.ID }));
            Singleton<NewLogicManager>.Instance.UpdateTaskLogicData();
        }

        /// <summary>
        /// Recomputes the values that are read from the game state (achievements) and the chests.
        /// </summary>
        public void RefreshData()
        {
            // Achievements are recomputed from the game state.
            foreach (AchievementTaskInfo task in CurrentAchivementTaskInfo)
            {
                TaskDataHelper.SetRefreshTaskValue(task);
            }

            // Assigning through the property, not the field, is what makes every chest refresh
            // against the current total.
            TotalLiveness = totalLiveness;
        }
        #endregion

        #region Save / Load
        public void Save()
        {
            List<AchievementTaskSaveData> aList = new List<AchievementTaskSaveData>();
            CurrentAchivementTaskInfo.ForEach(t => aList.Add(t.GetSaveData()));

            List<DailyTaskSaveData> dList = new List<DailyTaskSaveData>();
            CurrentDailyTaskInfo.ForEach(t => dList.Add(t.GetDailyTaskSaveData()));

            List<ChestTaskSaveData> cList = new List<ChestTaskSaveData>();
            CurrentChestTaskInfo.ForEach(t => cList.Add(t.GetChestSaveData()));

            // The same lists go to local storage under the three keys and then to the server.
            LocalSaveDataManager.Instance.SaveHeroData("AchievementTaskData", aList);
            LocalSaveDataManager.Instance.SaveHeroData("DailyTaskData", dList);
            LocalSaveDataManager.Instance.SaveHeroData("ChestTaskData", cList);

            Singleton<ServerDataManager>.Instance.SaveTaskData(aList, dList, cList);
        }

        [SingletonDataAttribute("LoadData")]
        public void LoadData()
        {
            // ApplySaveData treats a null list as no saved progress for that kind.
            List<AchievementTaskSaveData> aList = LocalSaveDataManager.Instance.LoadHeroDataList<AchievementTaskSaveData>("AchievementTaskData");
            List<DailyTaskSaveData> dList = LocalSaveDataManager.Instance.LoadHeroDataList<DailyTaskSaveData>("DailyTaskData");
            List<ChestTaskSaveData> cList = LocalSaveDataManager.Instance.LoadHeroDataList<ChestTaskSaveData>("ChestTaskData");

            ApplySaveData(aList, dList, cList);
        }

        /// <summary>
        /// Reads recoveryData["taskData"]; a hero without server task data keeps its current lists.
        /// </summary>
        public void LoadServerSaveData(JsonData data)
        {
            // Without a "taskData" object, the current lists stay as they are.
            if (data == null || !data.IsObject || !((IDictionary)data).Contains("taskData"))
            {
                return;
            }

            JsonData taskData = data["taskData"];
            if (taskData == null || !taskData.IsObject)
            {
                return;
            }

            // A missing or empty section comes back null, and its tasks start fresh.
            List<AchievementTaskSaveData> aList = ReadList<AchievementTaskSaveData>(taskData, "Achievement");
            List<DailyTaskSaveData> dList = ReadList<DailyTaskSaveData>(taskData, "Daily");
            List<ChestTaskSaveData> cList = ReadList<ChestTaskSaveData>(taskData, "Chest");

            ApplySaveData(aList, dList, cList);

            // The server copy then replaces the local one, and a null list is saved as an empty
            // list.
            LocalSaveDataManager.Instance.SaveHeroData("AchievementTaskData", aList ?? new List<AchievementTaskSaveData>());
            LocalSaveDataManager.Instance.SaveHeroData("DailyTaskData", dList ?? new List<DailyTaskSaveData>());
            LocalSaveDataManager.Instance.SaveHeroData("ChestTaskData", cList ?? new List<ChestTaskSaveData>());
        }

        private static List<T> ReadList<T>(JsonData parent, string key) where T : class
        {
            if (!((IDictionary)parent).Contains(key) || parent[key] == null)
            {
                return null;
            }

            // The section may come as JSON text or as nested JSON. Nested JSON is serialized back
            // to text so that both forms go through JsonHelper.JsonToClasses.
            string text = parent[key].IsString ? parent[key].ToString() : parent[key].ToJson();
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            return JsonHelper.JsonToClasses<T>(text);
        }

        private void ApplySaveData(List<AchievementTaskSaveData> aList, List<DailyTaskSaveData> dList, List<ChestTaskSaveData> cList)
        {
            // Achievements are rebuilt from the templates. A saved entry is matched by ID, entries
            // without a template are dropped, and a template without an entry starts at level 1,
            // unclaimed.
            CurrentAchivementTaskInfo.Clear();
            foreach (AchievementTaskInfo info in AllAchievementTaskInfo)
            {
                AchievementTaskInfo copy = info.GetCopy();
                AchievementTaskSaveData saved = aList == null ? null : aList.Find(t => t.ID == info.ID);
                copy.LoadSaveData(saved ?? new AchievementTaskSaveData { ID = info.ID, CurrentLevel = 1, IsReceved = false });
                CurrentAchivementTaskInfo.Add(copy);
            }

            // RefreshData runs last, after both lists exist, so achievement values and chests are
            // computed on the rebuilt lists.
            BuildDailyTasks(dList, cList);
            RefreshData();
        }

        /// <summary>
        /// Fills the daily and chest lists from the templates, applying saved progress where there
        /// is one; TotalLiveness is the liveness of the claimed daily tasks.
        /// </summary>
        private void BuildDailyTasks(List<DailyTaskSaveData> dList, List<ChestTaskSaveData> cList)
        {
            CurrentDailyTaskInfo.Clear();
            int liveness = 0;
            foreach (DailyTaskInfo template in AllDailyTaskInfo)
            {
                DailyTaskSaveData saved = dList == null ? null : dList.Find(t => t.ID == template.ID);
                // Each daily task is built from its save record, or from a zero record with the
                // template's ID when none was saved.
                DailyTaskInfo task = new DailyTaskInfo(saved ?? new DailyTaskSaveData { ID = template.ID, CurerntValue = 0, IsReceived = false });
                // Liveness counts claimed tasks only: claimed tasks worth 20 and 30 give 50, while
                // unclaimed progress adds nothing.
                if (task.IsReceived)
                {
                    liveness += task.LivenessNum;
                }
                CurrentDailyTaskInfo.Add(task);
            }

            CurrentChestTaskInfo.Clear();
            foreach (ChestTaskInfo template in AllChestTaskInfo)
            {
                ChestTaskSaveData saved = cList == null ? null : cList.Find(t => t.ID == template.ID);
                // A chest without a save record starts unclaimed.
                CurrentChestTaskInfo.Add(new ChestTaskInfo(saved ?? new ChestTaskSaveData { ID = template.ID, IsReceived = false }));
            }

            // Set after the chest list is rebuilt, so the new chests rather than the old ones
            // refresh against the total.
            TotalLiveness = liveness;
        }
        #endregion
    }
}

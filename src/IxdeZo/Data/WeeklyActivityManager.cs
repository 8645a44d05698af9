/*
 * Tracks the weekly tasks, each of which steps through levels with its own target, description and
 * three rewards. InitLocalData merges config rows by ID into WeeklyActivityInfo objects, and
 * HandleUserData then overlays each task's saved level, progress and received flag. Claiming
 * through ReceiveTask grants the current level's rewards and moves to the next level until the
 * last one is claimed. Every progress change or claim sends all tasks to the server under
 * "weekly_activity".
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Org.BouncyCastle.Utilities.Collections;
using IxdeZo.Utils;
using LitJson;

namespace IxdeZo.Data
{
    public class WeeklyTaskSaveData
    {
        public int ID;
        public int CurrentLevel;
        public int CurrentValue;
        public bool IsReceved;
    }

    /// <summary>
    /// A weekly task whose target, description and rewards are looked up by CurrentLevel in three
    /// dictionaries keyed by the config Level.
    /// </summary>
    public class WeeklyActivityInfo : BaseTaskInfo
    {
        public Dictionary<int, int> TargetValueDic = new Dictionary<int, int>();
        public Dictionary<int, List<CommonRewardData>> RewardDic = new Dictionary<int, List<CommonRewardData>>();
        public Dictionary<int, string> DescribeDic = new Dictionary<int, string>();

        /// <summary>
        /// Built from the task's first row; later rows for the same ID come in through
        /// AddWeeklyTaskInfo. The level starts at 1, so the rows must include level 1 or the level
        /// lookups throw.
        /// </summary>
        public WeeklyActivityInfo(WeeklyActivityData data)
        {
            ID = data.ID;
            TaskName = data.TaskName;
            TaskNameTag = data.LocalNameTag;
            TaskDesTag = data.LocalDesTag;
            DescribeDic.Add(data.Level, data.TaskDescribe);
            TargetValueDic.Add(data.Level, data.TargetValue);
            var reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
            var reward2 = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType2), data.RewardID2, data.RewardNum2);
            var reward3 = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType3), data.RewardID3, data.RewardNum3);
            List<CommonRewardData> list = new List<CommonRewardData>();
            list.Add(reward);
            list.Add(reward2);
            list.Add(reward3);
            RewardDic.Add(data.Level, list);
            CurrentLevel = 1;
            DataString = data.DataString;
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);
            TaskJumpKey = data.TaskJumpKey;
            GetdataKeystring(data.DataString);
        }

        public override string TaskSource
        {
            get
            {
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_688");
            }
        }

        public ObscuredInt CurrentLevel { get; private set; }

        public override ObscuredInt TargetValue
        {
            get
            {
                return TargetValueDic[CurrentLevel];
            }
        }

        public override string TaskDescribe
        {
            get
            {
                return DescribeDic[CurrentLevel];
            }
        }

        public override bool IsCompleted
        {
            get
            {
                // For PvpRank the value is a rank where lower is better: with a target of 100,
                // rank 40 completes, while 0 or 120 does not.
                if (TaskTypeKey == TaskType.PvpRank)
                {
                    return CurrentValue > 0 && CurrentValue <= TargetValue;
                }
                else
                {
                    return base.IsCompleted;
                }
            }
        }

        public override List<CommonRewardData> RewardList
        {
            get
            {
                return RewardDic[CurrentLevel];
            }
        }

        public override void FinishTask()
        {
            if (IsReceived)
            {
                return;
            }
            // While a higher level exists, a claim advances the level and leaves the task
            // unreceived; only the claim of the last level sets isReceived. With levels 1 to 3,
            // the claims at 1 and 2 advance and the claim at 3 marks the task received.
            if (TargetValueDic.ContainsKey(CurrentLevel + 1))
            {
                RewardHelper.GetReward(RewardList, RewardSourceType.Task);

                // 领取奖励并打开界面
                RewardHelper.ShowCommonRewardPopup(RewardList);

                CurrentLevel++;
            }
            else
            {
                RewardHelper.GetReward(RewardList, RewardSourceType.Task);

                // 领取奖励并打开界面
                RewardHelper.ShowCommonRewardPopup(RewardList);

                isReceived = true;
            }
        }

        public int MaxLevel
        {
            get
            {
                // The number of levels, which equals the top level only when the levels run 1..n
                // without gaps.
                return TargetValueDic.Keys.Count;
            }
        }

        public WeeklyActivityInfo GetCopy()
        {
            // A shallow copy: the copy shares the three level dictionaries with this task.
            var weeklyActivityInfo = (WeeklyActivityInfo)this.MemberwiseClone();
            return weeklyActivityInfo;
        }

        /// <summary>
        /// Every data update saves all weekly tasks to the server and refreshes the activity view.
        /// </summary>
        public override void GetData(object value, string key)
        {
            base.GetData(value, key);
            Singleton<WeeklyActivityManager>.Instance.Save();
            Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
        }

        public WeeklyTaskSaveData GetSaveData()
        {
            return new WeeklyTaskSaveData
            {
                ID = ID,
                IsReceved = isReceived,
                CurrentValue = CurrentValue,
                CurrentLevel = CurrentLevel,
            };
        }

        public void AddWeeklyTaskInfo(WeeklyActivityData data)
        {
            // Dictionary.Add throws if this ID already has a row at the same Level.
            DescribeDic.Add(data.Level, data.TaskDescribe);
            TargetValueDic.Add(data.Level, data.TargetValue);
            var reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
            var reward2 = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType2), data.RewardID2, data.RewardNum2);
            var reward3 = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType3), data.RewardID3, data.RewardNum3);

            List<CommonRewardData> list = new List<CommonRewardData>();
            list.Add(reward);
            list.Add(reward2);
            list.Add(reward3);
            RewardDic.Add(data.Level, list);
        }

        public void LoadData(WeeklyTaskSaveData data)
        {
            // Overwrites progress only; the level tables from config are kept.
            CurrentLevel = data.CurrentLevel;
            CurrentValue = data.CurrentValue;
            isReceived = data.IsReceved;
        }
    }

    public class WeeklyActivityManager : Singleton<WeeklyActivityManager>
    {
        public List<WeeklyActivityInfo> AllWeeklyTaskInfo = new List<WeeklyActivityInfo>();

        /// <summary>
        /// Data keys of all weekly tasks, gathered once config is loaded.
        /// </summary>
        public HashSet WeeklyActivityKeys = new HashSet();

        /// <summary>
        /// True when any task has met its current target but has not yet been claimed.
        /// </summary>
        public bool HasNewWeeklyTask
        {
            get
            {
                foreach (var weeklyTask in AllWeeklyTaskInfo)
                {
                    if (weeklyTask.IsCompleted && !weeklyTask.IsReceived)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData",
            "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData",
            "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // Rows are grouped by position: a row whose ID exceeds the task count starts a new
            // task, and any other row joins task ID - 1. Rows must therefore come with IDs running
            // from 1 upward without gaps, with each ID's first row before its later ones. Rows
            // with IDs 1, 1, 2 give two tasks, the first with two levels.
            foreach (var data in LocalData.Instance.WeeklyTaskData)
            {
                if (AllWeeklyTaskInfo.Count < data.ID)
                {
                    AllWeeklyTaskInfo.Add(new WeeklyActivityInfo(data));
                }
                else
                {
                    AllWeeklyTaskInfo[data.ID - 1].AddWeeklyTaskInfo(data);
                }
            }

            foreach (var task in AllWeeklyTaskInfo)
            {
                for (int i = 0; i < task.dataKeyArray.Count; i++)
                {
                    WeeklyActivityKeys.Add(task.dataKeyArray[i]);
                }
            }
        }

        public void ReceiveTask(BaseTaskInfo task)
        {
            // FinishTask grants the reward itself; this then saves every task and refreshes the
            // activity view.
            task.FinishTask();
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
        }

        public void Save()
        {
            List<WeeklyTaskSaveData> saveDataList = new List<WeeklyTaskSaveData>();
            foreach (var task in AllWeeklyTaskInfo)
            {
                saveDataList.Add(task.GetSaveData());
            }

            JsonData dataJson = Json.GetJsonDataWithUUID();
            // The list is stored as a JSON string under "weekly_activity", the same key
            // HandleUserData reads back.
            dataJson["weekly_activity"] = (JsonData)JsonHelper.Serialize(saveDataList);

            MonoSingleton<ServerManager>.Instance.Send("updateHeroWeeklyActivity", dataJson);
        }

        public void HandleUserData(JsonData data)
        {
            JsonData otherData = data["heroOtherRewardsData"];

            JsonData weeklyActivityData = otherData["weekly_activity"];

            List<WeeklyTaskSaveData> weeklyActivitySaveData = JsonHelper.JsonToClasses<WeeklyTaskSaveData>(weeklyActivityData.ToString());

            // Saved entries are matched to configured tasks by ID, so this has to run after
            // InitLocalData; tasks with no saved entry keep their defaults.
            foreach (var t in weeklyActivitySaveData)
            {
                // Find returns null for a saved ID that is no longer in the config, and that
                // entry is skipped.
                var weeklyTask = AllWeeklyTaskInfo.Find(delegate (WeeklyActivityInfo t1)
                {
                    return t1.ID == t.ID;
                });

                if (weeklyTask != null)
                {
                    weeklyTask.LoadData(t);
                }
            }
        }
    }
}

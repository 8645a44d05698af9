/*
 * Builds a multi-level achievement from one configuration row per level. The constructor takes the
 * first row, and AddAchievementTaskInfo adds each further level to four dictionaries keyed by
 * level. TargetValue, TaskDescribe, Para2 and RewardList read the entry for CurrentLevel.
 * FinishTask grants the current level's reward and steps CurrentLevel up until no next level
 * exists, then marks the task received. GetSaveData and LoadSaveData persist only the ID, the
 * level and the received flag. The file also declares the row and save-data shapes, and
 * MultiTaskData, a dictionary wrapper that reads missing keys as zero.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
	public class AchievementTaskInfo : BaseTaskInfo {
		public AchievementTaskInfo(AchievementTaskData data)
            : base()
        {
            ID = data.ID;

            TaskName = data.TaskName;

            TaskNameTag = data.LocalNameTag;

            TaskDesTag = data.LocalDesTag;

            // Enum.Parse throws if the row's string names no TaskType member; the same holds for
            // the other parsed enum fields below.
            TaskTypeKey = (TaskType)Enum.Parse(typeof(TaskType), data.TaskTypeKey);

            // Dictionary.Add throws on a repeated level, so each level may appear only once per
            // task, counting both this constructor and AddAchievementTaskInfo.
            DescribeDic.Add(data.Level, data.TaskDescribe);
            TargetValueDic.Add(data.Level, data.TargetValue);
            Para2Dic.Add(data.Level, data.Para2);

            CommonRewardData rData = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType),
                data.RewardID, data.RewardNum);

            List<CommonRewardData> rList = new List<CommonRewardData>();
            rList.Add(rData);
            // Each level's reward list holds exactly one entry, which FinishTask and GetIconString
            // read as index 0.
            RewardDic.Add(data.Level, rList);

            
            // Starts at level 1 whatever the row's Level is, so unless a level-1 row has been
            // added, the per-level lookups throw KeyNotFoundException.
            CurrentLevel = 1;

            TaskDataType = (DataSource)Enum.Parse(typeof(DataSource), data.TaskDataType);
            DataString = data.DataString;
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);

            GetdataKeystring(data.DataString);
        }

        public override string TaskSource
        {
            get
            {
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_681");
            }
        }

        public ObscuredInt CurrentLevel { get; private set; }

        public Dictionary<int, int> TargetValueDic = new Dictionary<int, int>();

        /// <summary>
        /// Looks up the current level and throws KeyNotFoundException if that level was never
        /// added.
        /// </summary>
        public override ObscuredInt TargetValue { get { return TargetValueDic[CurrentLevel]; } }

        public Dictionary<int, List<CommonRewardData>> RewardDic = new Dictionary<int, List<CommonRewardData>>();

        public Dictionary<int, string> DescribeDic = new Dictionary<int, string>();

        public override string TaskDescribe
        {
            get
            {
                return DescribeDic[CurrentLevel];
            }
        }

        public Dictionary<int, int> Para2Dic = new Dictionary<int, int>();

        public override ObscuredInt Para2
        {
            get
            {
                return Para2Dic[CurrentLevel];
            }
        }

        public override bool IsCompleted
        {
            get
            {
                if (TaskTypeKey == TaskType.PvpRank)
                {
                    // For PvpRank a smaller value is better: with TargetValue 100, a value of 50
                    // completes, 150 does not, and 0 never counts.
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
            if (isReceived)
            {
                return;
            }

            // If the next level exists, this level's reward is granted and the task advances but
            // stays open; with levels 1 to 3, finishing at level 2 moves it to 3. At the last
            // level the reward is granted and isReceived is set, so later calls return early.
            if (TargetValueDic.ContainsKey(CurrentLevel + 1))
            {
                RewardHelper.GetReward(RewardList[0], RewardSourceType.Task);
                RewardHelper.ShowCommonRewardPopup(RewardList);
                CurrentLevel++;
            }
            else
            {
                RewardHelper.GetReward(RewardList[0], RewardSourceType.Task);
                RewardHelper.ShowCommonRewardPopup(RewardList);  
                isReceived = true;
            }
        }

        public int MaxLevel
        {
            get
            {
                // Uses the number of levels as the top level, which equals the highest key only
                // when levels run 1..n with no gaps.
                return TargetValueDic.Keys.Count;
            }
        }

        public override void RefreshData(int value)
        {
            CurrentValue = value;
        }

        public override string TaskIconString { get { return GetIconString(); } }

        string GetIconString()
        {
            // Picks an icon key from the first reward of the current level; any other reward type
            // yields an empty string.
            switch (RewardList[0].RewardType)
            {
                case CommonRewardType.Honour:
                    return "rw_2";
                case CommonRewardType.Diamond:
                    return "rw_1";
                case CommonRewardType.Gold:
                    return "rw_3";
                case CommonRewardType.Item:
                    return "rw_4";
            }

            return string.Empty;
        }

        public void AddAchievementTaskInfo(AchievementTaskData data)
        {
            DescribeDic.Add(data.Level, data.TaskDescribe);
            TargetValueDic.Add(data.Level, data.TargetValue);
            Para2Dic.Add(data.Level, data.Para2);

            CommonRewardData rData = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType),
                data.RewardID, data.RewardNum);

            List<CommonRewardData> rList = new List<CommonRewardData>();
            rList.Add(rData);
            RewardDic.Add(data.Level, rList);
        }

        public AchievementTaskInfo GetCopy()
        {
            // MemberwiseClone is shallow, so the copy shares the level dictionaries and
            // dataKeyArray with the original.
            return (AchievementTaskInfo)MemberwiseClone();
        }

        public override void GetData(object value, string key)
        {
            // Ignores value and key and hands the whole task to TaskDataHelper to refresh its
            // value, instead of the base key-matching logic.
            TaskDataHelper.SetRefreshTaskValue(this);
        }

        public AchievementTaskSaveData GetSaveData()
        {
            return new AchievementTaskSaveData
            {
                ID = ID,
                CurrentLevel = CurrentLevel,
                IsReceved = IsReceived
            };
        }

        public void LoadSaveData(AchievementTaskSaveData asData)
        {
            isReceived = asData.IsReceved;
            // Clamps the saved level into 1..MaxLevel: with three levels, a saved 5 becomes 3 and
            // a saved 0 becomes 1. CurrentValue is not restored here.
            if (asData.CurrentLevel > MaxLevel)
            {
                CurrentLevel = MaxLevel;
            }
            else if (asData.CurrentLevel <= 0)
            {
                CurrentLevel = 1;
            }
            else
            {
                CurrentLevel = asData.CurrentLevel;
            }
        }
	}

    [Serializable]
    public class AchievementTaskData
    {
        public int ID;
        public int Para2;
        public string TaskName;
        public string LocalNameTag;
        public string TaskDescribe;
        public string LocalDesTag;
        public int TargetValue;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
        public int Level;
        public string TaskDataType;
        public string DataString;
        public string DataGetType;
        public string TaskTypeKey;
    }

    [Serializable]
    public class AchievementTaskSaveData
    {
        public int ID;
        public int CurrentLevel;
        public bool IsReceved;
    }

    public class MultiTaskData
    {
        public Dictionary<int, int> ValueDic;
        /// <summary>
        /// Reads a missing key as 0 and writes by insert-or-replace; ValueDic is never created in
        /// this class, so it must be assigned before the indexer is used.
        /// </summary>
        public int this[int key]
        {
            get
            {
                if (ValueDic.ContainsKey(key))
                {
                    return ValueDic[key];
                }

                return 0;
            }
            
            set
            {
                if (ValueDic.ContainsKey(key))
                {
                    ValueDic[key] = value;
                }
                else
                {
                    ValueDic.Add(key, value);
                }
            }
        }
    }
}

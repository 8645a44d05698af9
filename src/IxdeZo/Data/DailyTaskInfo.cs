/*
 * Defines a daily task with a single reward and a liveness amount. It is built either from a
 * configuration row or from save data: the save supplies only the current value and the received
 * flag, and every configured field is copied from the matching entry in EDTaskManager's
 * AllDailyTaskInfo. Keys parsed from DataString let base GetData advance it. Finishing grants and
 * logs the rewards and adds the task's liveness to the manager's TotalLiveness.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    public class DailyTaskInfo : BaseTaskInfo
    {
        public DailyTaskInfo(DailyTaskData data) 
            : base()
        {
            ID = data.ID;

            TaskName = data.TaskName;

            TaskDescribe = data.TaskDescribe;

            TaskNameTag = data.LocalNameTag;

            TaskDesTag = data.LocalDesTag;

            TargetValue = data.TargetValue;

            LivenessNum = data.Liveness;

            CommonRewardData rData = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType),
                data.RewardID, data.RewardNum);

            List<CommonRewardData> rList = new List<CommonRewardData>();
            rList.Add(rData);
            RewardList = rList;

            TaskDataType = (DataSource)Enum.Parse(typeof(DataSource), data.TaskDataType);
            DataString = data.DataString;
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);
            TaskJumpKey = data.TaskJumpKey;

            GetdataKeystring(data.DataString);
        }

        public DailyTaskInfo(DailyTaskSaveData data)
        {
            // AllDailyTaskInfo must already contain this ID; a miss leaves dailyTask null, and the
            // field copies below throw NullReferenceException.
            DailyTaskInfo dailyTask = Singleton<EDTaskManager>.Instance.AllDailyTaskInfo.Find(t => t.ID == data.ID);

            CurrentValue = data.CurerntValue;

            isReceived = data.IsReceived;

            ID = dailyTask.ID;

            TaskName = dailyTask.TaskName;

            TaskDescribe = dailyTask.TaskDescribe;

            TaskNameTag = dailyTask.TaskNameTag;

            TaskDesTag = dailyTask.TaskDesTag;

            TargetValue = dailyTask.TargetValue;

            LivenessNum = dailyTask.LivenessNum;

            // The reward list reference is shared with the configured task, not copied.
            RewardList = dailyTask.RewardList;

            TaskDataType = dailyTask.TaskDataType;
            DataString = dailyTask.DataString;
            TheDataGetType = dailyTask.TheDataGetType;
            TaskJumpKey = dailyTask.TaskJumpKey;

            // Rebuilds this instance's own key list from the copied DataString.
            GetdataKeystring(DataString);
        }

        public override string TaskSource
        {
            get
            {
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_679");
            }
        }

        public override string TaskIconString { get { return GetIconString(); } }

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt LivenessNum { get; private set; }

        public override void FinishTask()
        {
            foreach (CommonRewardData rd in RewardList)
            {
                RewardHelper.GetReward(rd, RewardSourceType.Task);
            }

            isReceived = true;
            RewardHelper.RewardFigureOut(RewardList, IxviVexDataLog.ChangeType.FinishDailyTask);
            RewardHelper.ShowCommonRewardPopup(RewardList);
            // Each call adds LivenessNum to the manager total; with a liveness of 10, two calls
            // add 20.
            Singleton<EDTaskManager>.Instance.TotalLiveness += LivenessNum;
        }

        public DailyTaskSaveData GetDailyTaskSaveData()
        {
            // Only the ID, the progress and the received flag are saved; the save-data constructor
            // restores everything else from configuration.
            return new DailyTaskSaveData
            {
                ID = ID,
                CurerntValue = CurrentValue,
                IsReceived = IsReceived
            };
        }

        public DailyTaskInfo GetCopy()
        {
            // Shallow copy: RewardList and dataKeyArray are shared with the original.
            return MemberwiseClone() as DailyTaskInfo;
        }

        string GetIconString()
        {
            // The first reward's type picks the icon key, the same mapping as the achievement
            // icon; any other type yields an empty string.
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
    }

    [Serializable]
    public class DailyTaskData
    {
        public int ID;
        public string TaskName;
        public string LocalNameTag;
        public string TaskDescribe;
        public string LocalDesTag;
        public int TargetValue;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
        public int Liveness;
        public string TaskDataType;
        public string DataString;
        public string DataGetType;
        public string TaskJumpKey;
    }

    [Serializable]
    public class DailyTaskSaveData
    {
        public int ID;
        public int CurerntValue;
        public bool IsReceived;
    }
}

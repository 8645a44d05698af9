/*
 * Defines a task that unlocks a single reward once its value reaches a target. It is built either
 * from a configuration row or from save data matched by ID against EDTaskManager's loaded chest
 * tasks. Progress is set directly through RefreshData(int), and claiming uses the base FinishTask.
 */
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using IxdeZo;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    public class ChestTaskInfo : BaseTaskInfo
    {
        public ChestTaskInfo(ChestTaskData data)
        {
            ID = data.ID;

            // No DataString is set, so base GetData returns early and progress comes only from
            // RefreshData.
            TargetValue = data.TargetValue;

            List<CommonRewardData> rList = new List<CommonRewardData>();
            CommonRewardData rData = RewardHelper.GetCommonReward(
                (CommonRewardType)(Enum.Parse(typeof(CommonRewardType), data.RewardType)), data.RewardID, data.RewardNum);

            rList.Add(rData);
            RewardList = rList;
        }

        public ChestTaskInfo(ChestTaskSaveData ctData)
        {
            // AllChestTaskInfo must already hold a task with this ID, or dt is null and the reads
            // below throw. Only the received flag comes from the save, and the reward list is
            // shared with the found task.
            ChestTaskInfo dt = Singleton<EDTaskManager>.Instance.AllChestTaskInfo.Find(t => t.ID == ctData.ID);

            ID = ctData.ID;
            TargetValue = dt.TargetValue;
            RewardList = dt.RewardList;
            isReceived = ctData.IsReceived;
        }

        public override string TaskSource
        {
            get
            {
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_680");
            }
        }

        public override void RefreshData(int value)
        {
            CurrentValue = value;
        }

        public ChestTaskSaveData GetChestSaveData()
        {
            return new ChestTaskSaveData
            {
                ID = ID,
                IsReceived = IsReceived
            };
        }

        public ChestTaskInfo GetCopy()
        {
            return (ChestTaskInfo)MemberwiseClone();
        }

        public override void FinishTask()
        {
            base.FinishTask();
        }
    }

    [Serializable]
    public class ChestTaskData
    {
        public int ID;
        public int TargetValue;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }

    [Serializable]
    public class ChestTaskSaveData
    {
        public int ID;
        public bool IsReceived;
    }
}

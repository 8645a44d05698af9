/*
 * Holds the state shared by every task kind: a target, a current value, a received flag and a
 * reward list, with completion derived from comparing the two values. Progress arrives through
 * GetData, which acts only when the incoming key is among the keys GetdataKeystring parsed from
 * the comma-separated DataString. It then adds one, adds the value or replaces the value,
 * according to TheDataGetType. FinishTask grants the rewards once, and CompareTo orders tasks by
 * completion state, then by ID.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    public class BaseTaskInfo : IComparable<BaseTaskInfo>
    {
        public int ID { get; protected set; }

        public virtual string TaskSource
        {
            get
            {
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_425");
            }
        }

        protected bool isReceived;

        public virtual List<CommonRewardData> RewardList { get; protected set; }

        public DataSource TaskDataType;
        public string DataString;
        public DataGetType TheDataGetType;

        public virtual CodeStage.AntiCheat.ObscuredTypes.ObscuredInt TargetValue { get; protected set; }

        public virtual bool IsCompleted 
        {
            get 
            { 
                return CurrentValue >= TargetValue;
            } 
        }

        public virtual bool IsReceived { get { return isReceived; } }

        public virtual string TaskName { get; protected set; }

        public virtual string TaskDescribe { get; protected set; }

        public virtual string TaskIconString { get; protected set; }

        public virtual string TaskJumpKey
        { get;
            protected set;
        }
        public virtual string TaskNameTag { get; protected set; }

        public virtual string TaskDesTag { get; protected set; }

        public virtual TaskType TaskTypeKey { get; protected set; }

        public virtual CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Para2
        {
            get;
            protected set;
        }

        /// <summary>
        /// Received takes priority over completion, so a collected task reports Received even while
        /// its values still meet the target.
        /// </summary>
        public TaskCompleteType ThisTaskCompleteType
        {
            get
            {
                if (IsReceived)
                {
                    return TaskCompleteType.Received;
                }
                else if (!IsReceived && IsCompleted)
                {
                    return TaskCompleteType.Complete;
                }
                else
                {
                    return TaskCompleteType.Uncomplete;
                }
            }
        }

        public string LocalName { get { return LocalizationHelper.FormatString(TaskNameTag); } }

        /// <summary>
        /// Passes TargetValue and Para2 as format arguments to the localized description.
        /// </summary>
        public string LocalDescription { get { return LocalizationHelper.FormatString(TaskDesTag, TargetValue, Para2); } }

        public List<string> dataKeyArray = new List<string>();

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CurrentValue { get; protected set; }

        public virtual void RefreshData()
        {
            CurrentValue += 1;
        }

        public virtual void RefreshData(int value)
        {
            CurrentValue = value;
        }

        public virtual void FinishTask()
        {
            if (isReceived)
            {
                return;
            }

            // Rewards are granted before isReceived is set; the early return above makes a
            // repeated call do nothing.
            foreach (CommonRewardData rd in RewardList)
            {
                RewardHelper.GetReward(rd, RewardSourceType.Task);
            }

            isReceived = true;
            RewardHelper.RewardFigureOut(RewardList, IxviVexDataLog.ChangeType.FinishOtherTask);
            RewardHelper.ShowCommonRewardPopup(RewardList);
        }

        public virtual void GetData(object value, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // Tasks built without a DataString never take progress through this method.
            if (DataString == null)
            {
                return;
            }

            if (dataKeyArray.Contains(key))
            {
                switch (TheDataGetType)
                {
                    case DataGetType.AddTimes:
                        RefreshData();
                        break;
                    // The boxed value must be an int; any other boxed type makes the cast throw
                    // InvalidCastException.
                    case DataGetType.AddValue:
                        CurrentValue += (int)value;
                        break;
                    case DataGetType.RefreshValue:
                        RefreshData((int)value);
                        break;
                }

                // Raised after every matching key, whether or not the task is now complete.
                Singleton<EDTaskManager>.Instance.NewFinishTask = true;
            }
            else
            {
                return;
            }
        }

        public virtual void GetdataKeystring(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // Keys are replaced, not appended; an empty key returns before this and keeps the old
            // keys.
            dataKeyArray.Clear();

            int length;

            // Parts are not trimmed, so "a, b" yields the keys "a" and " b".
            string[] strArray = key.Split(',');

            length = strArray.Length;

            for (int i = 0; i < length; i++)
            {
                dataKeyArray.Add(strArray[i]);
            }
        }

        public int CompareTo(BaseTaskInfo other)
        {
            // Sorts by the TaskCompleteType enum order first, then by ascending ID within the same
            // state.
            if (ThisTaskCompleteType == other.ThisTaskCompleteType)
            {
                return ID.CompareTo(other.ID);
            }
            else
            {
                return ThisTaskCompleteType.CompareTo(other.ThisTaskCompleteType);
            }
        }

        /// <summary>
        /// 特殊任务专用的存档系统，没继承直接读取存档
        /// </summary>
        public virtual void SaveTaskData() { }

        /// <summary>
        /// 特殊任务专用的存档系统，没继承直接读存档
        /// </summary>
        public virtual void LoadTaskData() { }
    }
}

using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// A task that must be completed before the next upgrade or rebirth.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class UpgradeTaskInfo : BaseTaskInfo
    {
        /// <summary>
        /// The progression level this task leads to.
        /// </summary>
        public int Level { get; private set; }

        public UpgradeTaskInfo(UpgradeTaskData data)
        {
            ID = data.ID;
            Level = data.Level;
            TaskNameTag = data.LocalNameTag;
            TaskDesTag = data.LocalDesTag;
            TargetValue = data.TargetValue;
            Para2 = data.Para2;
            TaskDataType = (DataSource)Enum.Parse(typeof(DataSource), data.TaskDataType);
            DataString = data.DataString;
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);
            TaskJumpKey = data.TaskJumpKey;
            RewardList = new System.Collections.Generic.List<CommonRewardData>();
            GetdataKeystring(data.DataString);
        }

        public void SetProgress(int value)
        {
            CurrentValue = value;
        }

        /// <summary>
        /// Marks the task as used up by the step it led to.
        /// </summary>
        public void SetReceived()
        {
            isReceived = true;
        }
    }
}

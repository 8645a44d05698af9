// A guild task: one of the three drawn each day; its progress comes from the guild task counters.
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class GuildTaskInfo : BaseTaskInfo
    {
        private readonly GuildTaskData data;

        public GuildTaskInfo(GuildTaskData data)
        {
            this.data = data;
            ID = data.ID;
            TheTaskType = (GuildTaskType)Enum.Parse(typeof(GuildTaskType), data.TaskType);
            Level = data.Level;
            Weight = data.Weight;
            TargetValue = data.TargetValue;
            Para2 = data.Para2;
            TaskNameTag = data.LocalNameTag;
            TaskDesTag = data.LocalDesTag;
            CommonRewardData reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
            RewardList = new List<CommonRewardData> { reward };
        }

        public GuildTaskType TheTaskType { get; private set; }

        /// <summary>
        /// 1 to 3; the auto refresh keeps drawing until every task is level 3.
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// The chance of being drawn, against the other tasks' weights.
        /// </summary>
        public int Weight { get; private set; }

        /// <summary>
        /// A fresh, unclaimed task of the same row.
        /// </summary>
        public GuildTaskInfo GetCopy()
        {
            return new GuildTaskInfo(data);
        }

        /// <summary>
        /// A guild task takes its progress from the guild task counters, whatever the event.
        /// </summary>
        public override void GetData(object value, string key)
        {
            Singleton<GuildTaskManager>.Instance.GetTaskData(this);
        }

        public GuildTaskSaveData GetSaveData()
        {
            return new GuildTaskSaveData { ID = ID };
        }
    }
}

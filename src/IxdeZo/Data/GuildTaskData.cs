// Config row of a guild task: what it counts and how much (Para2 picks a tier or a secret stage), its level, draw weight and reward.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildTaskData
    {
        public int ID;
        public string TaskType;
        public int Level;
        public int Weight;
        public int TargetValue;
        public int Para2;
        public string LocalNameTag;
        public string LocalDesTag;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }
}

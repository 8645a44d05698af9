/*
 * One config row of a weekly task at one level; rows that share an ID are merged into one task. It
 * has three reward slots, and the reward type and DataGetType fields hold enum names that the task
 * parses.
 */
namespace IxdeZo.Data
{
    [System.Serializable]
    public class WeeklyActivityData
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
        public string RewardType2;
        public int RewardID2;
        public int RewardNum2;
        public string RewardType3;
        public int RewardID3;
        public int RewardNum3;
        public int Level;
        public string TaskDataType;
        public string DataString;
        public string DataGetType;
        public string TaskJumpKey;
    }
}

// One step of an activity: its goal, the player's progress towards it, its state and rewards.
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class ActivityDetailInfo
    {
        public int ActivityId;
        public int DetailId;
        public string DetailDes;
        public int TargetValue;
        public int CurrentValue;
        public ActivityDetailStatus Status;
        public List<CommonRewardData> RewardList = new List<CommonRewardData>();
    }
}

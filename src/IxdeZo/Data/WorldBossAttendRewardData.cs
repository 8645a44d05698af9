// Config row: a reward every attacker of the world boss gets for one fight.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class WorldBossAttendRewardData
    {
        public int ID;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }
}

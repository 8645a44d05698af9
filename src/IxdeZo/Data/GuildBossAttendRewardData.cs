// Config row: a reward every attacker of a guild boss gets for one fight.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBossAttendRewardData
    {
        public int ID;
        public int BossID;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }
}

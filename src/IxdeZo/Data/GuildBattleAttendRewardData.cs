// Config row: a reward every attacker in a guild war gets for one fight.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBattleAttendRewardData
    {
        public int ID;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }
}

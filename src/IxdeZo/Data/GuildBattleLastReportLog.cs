// One fight of the last guild war's log.
using System;

namespace IxdeZo.Data
{
    public class GuildBattleLastReportLog
    {
        public string OurName;
        public string EnemyName;
        public bool IsOurAttack;
        public bool IsOurSuccess;
        public int GetScore;
        public DateTime FightTime;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The guild task counters of the day.
    /// </summary>
    [Serializable]
    public class GuildTaskCommonSaveData
    {
        public int monsterKillNum;
        public int guildBossChallengeTimes;
        public int blueGeniusTimes;
        public int purpleGeniusTimes;
        public int goldGeniusTimes;
        public int fastFightTimes;
        public int meltenTimes;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's statistics: best stage and fight power, fast fights, boss failures, fast-fight tip state.
    /// </summary>
    [Serializable]
    public class GameStatisticsSaveData
    {
        public int MaxStage;
        public int MaxFight;
        public int TotalFastFightNum;
        public int KillBossFailTimes;
        public int FastFightState;
    }
}

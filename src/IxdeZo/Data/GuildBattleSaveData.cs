using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's soul coins and the guild battle score rewards received.
    /// </summary>
    [Serializable]
    public class GuildBattleSaveData
    {
        public int MySoulCoinNumber;
        public List<int> ScorePrizeRecordList = new List<int>();
    }
}

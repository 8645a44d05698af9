using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's courage medals and the world boss kill rewards received.
    /// </summary>
    [Serializable]
    public class WorldBossModuleSaveData
    {
        public int MyCourageMedalNumber;
        public List<int> BossKillPrizeRecordList = new List<int>();
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's diamond totals (gained and spent) and whether counting is on for the account.
    /// </summary>
    [Serializable]
    public class GameCountSaveData
    {
        public int DiamondGet;
        public int DiamondUse;
        public bool AccountEnable;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// How many fragments of a genius the hero holds.
    /// </summary>
    [Serializable]
    public class GeniusFragSaveData
    {
        public int GeniusID;
        public int CurNum;

        public GeniusFragSaveData()
        {
        }

        public GeniusFragSaveData(int geniusId, int curNum)
        {
            GeniusID = geniusId;
            CurNum = curNum;
        }
    }
}

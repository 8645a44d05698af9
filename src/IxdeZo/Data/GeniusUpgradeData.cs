using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: the fragments a genius of a quality needs to go from Level to Level + 1.
    /// </summary>
    [Serializable]
    public class GeniusUpgradeData
    {
        public int QualityLevel;
        public int Level;
        public int Num;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: the fight power per level of a genius quality.
    /// </summary>
    [Serializable]
    public class GeniusPowerData
    {
        public int QualityLevel;
        public int Value;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: the gold refining costs from Level to Level + 1.
    /// </summary>
    [Serializable]
    public class RefineGoldCostData
    {
        public int Level;
        public int GoldCost;
    }
}

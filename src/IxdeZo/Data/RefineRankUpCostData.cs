using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a refine rank: its gold cost, item cost ("itemId#num,...") and the share it adds to the refine attributes.
    /// </summary>
    [Serializable]
    public class RefineRankUpCostData
    {
        public int Rank;
        public int GoldCost;
        public string ItemCost;
        public float AttriBonus;
    }
}

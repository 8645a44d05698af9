using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a pet rank: its life and attack bonus and the fragments it costs.
    /// </summary>
    [Serializable]
    public class PetRankUpData
    {
        public int Id;
        public float Life;
        public float Attack;
        public int NeedNum;
    }
}

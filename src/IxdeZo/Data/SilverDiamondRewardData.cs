using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: a diamond amount a draw can give, and its weight.
    /// </summary>
    [Serializable]
    public class SilverDiamondRewardData
    {
        public int Value;
        public int Weight;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a rebirth level: how much gold is exchanged for how many diamonds.
    /// </summary>
    [Serializable]
    public class RebornExchangeRate
    {
        public int Id;
        public int GoldNum;
        public int DiamondNum;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of the random reward draw: a CommonRewardType (as its int) and its weight per draw kind.
    /// </summary>
    [Serializable]
    public class AllRandomData
    {
        public int ThisRandomType;
        public int GoldOnce;
        public int GoldTence;
        public int SilverOnce;
        public int SilverTence;
    }
}

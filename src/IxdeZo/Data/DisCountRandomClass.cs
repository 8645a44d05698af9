using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a store discount (price multiplier) and its draw weight.
    /// </summary>
    [Serializable]
    public class DisCountRandomClass
    {
        public float Discount;
        public int Weight;
    }
}

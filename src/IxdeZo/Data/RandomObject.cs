using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// One entry of a weighted draw (RandomHelper): an id and its weight. Also a config row of the
    /// physical/magic first-pick tables.
    /// </summary>
    [Serializable]
    public class RandomObject
    {
        public int Id;
        /// <summary>
        /// An entry nobody weighs takes part with weight 1.
        /// </summary>
        public int Weight = 1;
    }
}

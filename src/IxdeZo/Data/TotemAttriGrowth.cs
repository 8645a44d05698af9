using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: the share of a slotted pet's power a totem turns into its attribute at a level.
    /// </summary>
    [Serializable]
    public class TotemAttriGrowth
    {
        public int TotemId;
        public int Level;
        public float Ratio;
    }
}

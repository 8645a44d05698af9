using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: the highest hero level at an upgrade level (row index = upgrade level).
    /// </summary>
    [Serializable]
    public class UpgradeMaxLevel
    {
        public int MaxLevel;
    }
}

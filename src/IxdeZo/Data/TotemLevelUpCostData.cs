using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a totem level-up cost.
    /// </summary>
    [Serializable]
    public class TotemLevelUpCostData
    {
    }
}

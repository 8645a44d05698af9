using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a totem rank-up cost.
    /// </summary>
    [Serializable]
    public class TotemRankUpCostData
    {
    }
}

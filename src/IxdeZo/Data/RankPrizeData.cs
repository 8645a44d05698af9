using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a rank prize.
    /// </summary>
    [Serializable]
    public class RankPrizeData
    {
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a compensation.
    /// </summary>
    [Serializable]
    public class CompensateData
    {
    }
}

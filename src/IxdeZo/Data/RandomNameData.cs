using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of the random name parts.
    /// </summary>
    [Serializable]
    public class RandomNameData
    {
    }
}

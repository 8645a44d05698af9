using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a daily sign-in prize.
    /// </summary>
    [Serializable]
    public class SignUpPrizeData
    {
    }
}

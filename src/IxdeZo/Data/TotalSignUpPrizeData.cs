using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a total sign-in days prize.
    /// </summary>
    [Serializable]
    public class TotalSignUpPrizeData
    {
    }
}

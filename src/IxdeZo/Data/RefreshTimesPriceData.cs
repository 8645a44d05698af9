using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: the diamond price of the n-th purchase of a kind (a PurchaseTimesType name).
    /// </summary>
    [Serializable]
    public class RefreshTimesPriceData
    {
        public string PurchaseType;
        public int PurchaseTime;
        public int Price;
    }
}

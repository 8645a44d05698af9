using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a product sold for money: a diamond pack, or a month/ultra card (CardType "MonthCard"/"UltraCard").
    /// </summary>
    [Serializable]
    public class PurchaseData
    {
        public int PurchaseID;
        public string ProductID;
        public string ProductName;
        public string ProductDescribe;
        public int Price;
        public int RewardDiamond;
        public int FirstDiamond;
        public int BonusDiamond;
        public string CardType;
    }
}

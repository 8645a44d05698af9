using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a fashion; MatchedType, FaPosition are enum names and BonusData is "Attr+value,Attr+value".
    /// </summary>
    [Serializable]
    public class FashionData
    {
        public int FashionId;
        public string MatchedType;
        public int PosId;
        public int RewardId;
        public string FaPosition;
        public string Des;
        public string FaName;
        public int Price;
        public int Weight;
        public string BonusData;
        public string LocalNameTag;
        public string LocalDesTag;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: the fight power of an assist attribute quality (an AttriQualityType name).
    /// </summary>
    [Serializable]
    public class PetAttriPowerData
    {
        public string AttriQualityType;
        public int Value;
    }
}

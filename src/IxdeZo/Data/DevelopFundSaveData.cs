// Save data of the growth fund: whether the player bought it.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class DevelopFundSaveData
    {
        public bool IsPurchase;
    }
}

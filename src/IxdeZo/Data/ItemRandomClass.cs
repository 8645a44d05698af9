using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: an item a draw can give, with its weight per draw kind.
    /// </summary>
    [Serializable]
    public class ItemRandomClass
    {
        public int ItemId;
        public int GoldOnce;
        public int GoldTence;
        public int SilverOnce;
        public int SilverTence;
        public int Store;
    }
}

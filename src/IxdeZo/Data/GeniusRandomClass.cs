using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: a genius whose fragments a draw can give, with its weight per draw kind.
    /// </summary>
    [Serializable]
    public class GeniusRandomClass
    {
        public int GeniusId;
        public int GoldOnce;
        public int GoldTence;
        public int SilverOnce;
        public int SilverTence;
        public int Store;
    }
}

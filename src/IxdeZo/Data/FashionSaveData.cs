using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// An owned fashion.
    /// </summary>
    [Serializable]
    public class FashionSaveData
    {
        public int FashionId;
    }
}

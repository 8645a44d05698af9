using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A secret area's progress: the layer reached today and whether it was ever cleared.
    /// </summary>
    [Serializable]
    public class SecretSaveData
    {
        public int ID;
        public int CurrentLayer;
        public bool HasAllPass;
    }
}

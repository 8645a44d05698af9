using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// An unlocked artifact: its level and which of its four attributes are activated or doubled.
    /// </summary>
    [Serializable]
    public class ArtifactSaveData
    {
        public int Id;
        public int Level;
        public bool IsActivateAttri1;
        public bool IsActivateAttri2;
        public bool IsActivateAttri3;
        public bool IsActivateAttri4;
        public bool IsDoubleAttri1;
        public bool IsDoubleAttri2;
        public bool IsDoubleAttri3;
        public bool IsDoubleAttri4;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Whether the reward of a VIP level was claimed.
    /// </summary>
    [Serializable]
    public class PrivilegeRewardSaveData
    {
        public int Level;
        public bool IsReceived;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The once-only reward of a VIP level.
    /// </summary>
    public class PrivilegeRewardInfo
    {
        public int Level;
        public List<CommonRewardData> RewardList = new List<CommonRewardData>();
        public bool IsReceived;

        /// <summary>
        /// True once the hero's VIP level reaches this level.
        /// </summary>
        public bool IsCompleted { get { return Singleton<PrivilegeManager>.Instance.UserPrivilege >= Level; } }

        public PrivilegeRewardInfo(int level)
        {
            Level = level;
        }
    }
}

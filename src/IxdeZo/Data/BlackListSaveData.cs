using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The chat black list.
    /// </summary>
    [Serializable]
    public class BlackListSaveData
    {
        public List<BannedUserInfo> BlackList = new List<BannedUserInfo>();
    }
}

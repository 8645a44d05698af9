using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The adventure state: the waiting events and when the last one came (server time ticks).
    /// </summary>
    [Serializable]
    public class AdventureSaveData
    {
        public List<CachedAdvEvent> CachedEventList = new List<CachedAdvEvent>();
        public long LastEventTicks;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// An adventure event waiting for the player (its kind from an AdventureMapData row).
    /// </summary>
    [Serializable]
    public class CachedAdvEvent
    {
        public int Id;
        public int MapId;
        public string EventType;
    }
}

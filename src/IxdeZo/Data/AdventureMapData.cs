using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of an adventure event kind (e.g. "Business") and how often it comes up.
    /// </summary>
    [Serializable]
    public class AdventureMapData
    {
        public int Id;
        public string EventType;
        public int Weight;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Which genius sits in a genius slot.
    /// </summary>
    [Serializable]
    public class GeniusSlotSaveData
    {
        public int SlotID;
        public int GeniusID;

        public GeniusSlotSaveData()
        {
        }

        public GeniusSlotSaveData(int slotId, int geniusId)
        {
            SlotID = slotId;
            GeniusID = geniusId;
        }
    }
}

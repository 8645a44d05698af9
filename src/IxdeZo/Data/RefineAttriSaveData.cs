using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The refine level and rank of one equipment position (an EquipPos name).
    /// </summary>
    [Serializable]
    public class RefineAttriSaveData
    {
        public string Position;
        public int CurrentLevel;
        public int CurrentRank;
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's settings: the equipment colours sold as soon as they drop (EquipColor names).
    /// </summary>
    [Serializable]
    public class GameSettingSaveData
    {
        public List<string> AutoSellColors = new List<string>();
    }
}

using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// How far the hero got in a dungeon.
    /// </summary>
    [Serializable]
    public class DungeonSaveData
    {
        public int DungeonId;
        public int PassStageId;
    }
}

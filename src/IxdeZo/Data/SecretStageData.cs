using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a team secret area: title, opening hero level, layers, the monsters of its waves and the boss of each layer ("id,id,...", the last one repeating), and the boss level per layer.
    /// </summary>
    [Serializable]
    public class SecretStageData
    {
        public int ID;
        public string TitleTag;
        public int OpenLevel;
        public int TotalLayer;
        public string MonsterIds;
        public int MinMonNum;
        public int MaxMonNum;
        public int WaveNum;
        public string BossIds;
        public int BaseLevel;
        public int LevelPerLayer;
    }
}

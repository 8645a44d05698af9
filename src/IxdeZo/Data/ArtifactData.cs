using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of the artifact a dungeon unlocks: four attributes (SLAttri names), their values and the dungeon stage passed that activates (and later doubles) each.
    /// </summary>
    [Serializable]
    public class ArtifactData
    {
        public int Id;
        public int DungeonId;
        public string NameTag;
        public string Attri1;
        public float Value1;
        public int ActivateStage1;
        public int DoubleStage1;
        public string Attri2;
        public float Value2;
        public int ActivateStage2;
        public int DoubleStage2;
        public string Attri3;
        public float Value3;
        public int ActivateStage3;
        public int DoubleStage3;
        public string Attri4;
        public float Value4;
        public int ActivateStage4;
        public int DoubleStage4;
    }
}

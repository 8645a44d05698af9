using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row per pet quality (a PetQualityType name): skill power and the refine and rank caps.
    /// </summary>
    [Serializable]
    public class PetSkillPowerData
    {
        public string Quality;
        public int Value;
        public int RefineMaxLevel;
        public int RankMaxLevel;
    }
}

using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a hero class: its name, type and first-level attributes at level 1 plus
    /// their growth per level.
    /// </summary>
    [Serializable]
    public class HeroData
    {
        public int ID;
        public string Name;
        /// <summary>
        /// A HeroType name.
        /// </summary>
        public string HeroType;

        public float Strength;
        public float Agility;
        public float Intelligence;
        public float Spirit;
        public float Stamina;
        public float Luck;

        public float StrengthGrowth;
        public float AgilityGrowth;
        public float IntelligenceGrowth;
        public float SpiritGrowth;
        public float StaminaGrowth;
        public float LuckGrowth;
    }
}

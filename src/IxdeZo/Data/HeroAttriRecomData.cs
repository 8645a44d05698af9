using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: the recommended share of free attribute points per attribute for a hero type.
    /// </summary>
    [Serializable]
    public class HeroAttriRecomData
    {
        public int Id;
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
    }
}

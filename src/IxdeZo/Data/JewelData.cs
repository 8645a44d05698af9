/*
 * A raw jewel table row; JewelManager turns it into SuperJewelInfo or CommonJewelInfo by
 * ThisJewelType.
 */
using System;

namespace IxdeZo.Data
{
    [System.Serializable]
    public class JewelData
    {
        public int Id;
        public int Level;
        public float FinalValue;
        public string Name;
        public string Describe;
        public string NameTag;
        public string DesTag;
        public string JeweEffectlType;
        public string ThisJewelType;
        public int JewelSkillId;
        public int Price;
        public int Power;
    }
}

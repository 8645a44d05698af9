/*
 * A jewel box table row: the hero, stage and box type it fits, and how many draws it gives from
 * which group.
 */
using System;

namespace IxdeZo.Data
{
    [System.Serializable]
    public class JewelBoxData
    {
        public string HeroType;
        public int UpgradeLevel;
        public int HeroLevel;
        public int JewelNum;
        public int JewelGroupId;
        public string BoxType;
    }
}

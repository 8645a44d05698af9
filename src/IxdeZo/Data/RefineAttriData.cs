using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a hero class's refine table: what refining an equipment position (an EquipPos name) to a level gives.
    /// </summary>
    [Serializable]
    public class RefineAttriData
    {
        public string Position;
        public int Level;
        public float HP;
        public float PhyAttack;
        public float MagAttack;
        public float Critical;
        public float Armour;
        public float MagicRes;
        public float Dodge;
        public float Hit;
        public float Tenacity;
        public float Arp;
        public float Mgp;
    }
}

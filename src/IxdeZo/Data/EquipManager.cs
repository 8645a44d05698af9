using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using IxdeZo.Utils;

namespace IxdeZo.Data
{
    [System.Serializable]
    public class EquipData
    {
        public int ID;
        public string Name;
        public string EquipNameTag;
        public string EquipPosition;
        public int QualityLevel;
        public string Description;
        public string EquipDesTag;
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
        public int SellPrice;
        public string MatchedType;
    }

    [System.Serializable]
    public class EquipSaveData
    {
        public int ID;
        public int CurLevel;
        public bool IsEquiped;
        public string ColorName;
        public float CStrength;
        public float CAgility;
        public float CIntelligence;
        public float CSpirit;
        public float CStamina;
        public float CLuck;

        /// <summary>
        /// Wraps the plain saved floats into obscured values for use at runtime;
        /// SetColorAttriSaveData below does the reverse.
        /// </summary>
        public FLAttribute GetColorAttri()
        {
            return new FLAttribute
            {
                Strength = (ObscuredFloat)CStrength,
                Agility = (ObscuredFloat)CAgility,
                Intelligence = (ObscuredFloat)CIntelligence,
                Spirit = (ObscuredFloat)CSpirit,
                Stamina = (ObscuredFloat)CStamina,
                Luck = (ObscuredFloat)CLuck
            };
        }

        public void SetColorAttriSaveData(FLAttribute attri)
        {
            CStrength = (float)attri.Strength;
            CAgility = (float)attri.Agility;
            CIntelligence = (float)attri.Intelligence;
            CSpirit = (float)attri.Spirit;
            CStamina = (float)attri.Stamina;
            CLuck = (float)attri.Luck;
        }
    }

    /// <summary>
    /// Orders equipment by colour in ascending order.
    /// </summary>
    public class EquipColorComparer : IComparer<EquipInfo>
    {
        public int Compare(EquipInfo a, EquipInfo b)
        {
            return a.EquipColor.CompareTo(b.EquipColor);
        }
    }

    /// <summary>
    /// Orders equipment by quality level in ascending order.
    /// </summary>
    public class EquipQualityComparer : IComparer<EquipInfo>
    {
        public int Compare(EquipInfo a, EquipInfo b)
        {
            return a.QualityLevel.CompareTo(b.QualityLevel);
        }
    }
}

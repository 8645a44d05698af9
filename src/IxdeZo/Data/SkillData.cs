/*
 * Holds one row of the hero skill table as read from config. SkillManager wraps each row of
 * LocalData.Instance.SkillDataList in a SkillInfo, in table order, and the rest of the game works
 * with those wrappers.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a hero skill.
    /// </summary>
    [Serializable]
    public class SkillData
    {
        public int ID;
        public string SkillName;
        public string SkillDescribe;
        public float SkillBaseValue;
        public string LocalNameTag;
        public string LocalDesTag;
        public float CD;
        public float LastTime;
        public float SkillDeltaValue;
        public int UnlockHonour;
        public float FixedDamage;
        public float GrowDamage;
        public string SkillType;
        public string HeroType;
        public string RoleSkillType;
        public int NeedUpgradeLevel;
        public int LastSkillId;
        public int SkillRank;
    }
}

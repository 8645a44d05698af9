/*
 * A super jewel built from a JewelData row. It copies the base jewel fields and parses the effect
 * type. It then takes its own copy of the linked jewel skill from JewelManager.AllJewelSkillDic
 * and passes the jewel's FinalValue into that copy.
 */
using System;
using System.CodeDom.Compiler;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class SuperJewelInfo : JewelBaseInfo
    {
        JewelSkillInfo _ThisSkill;

        public override JewelType ThisJewelType
        {
            get { return JewelType.Super; }
        }

        public JewelSkillInfo ThisSkill
        {
            get { return _ThisSkill; }
            private set { _ThisSkill = value; }
        }

        public SuperJewelInfo(JewelData data)
        {
            Id = data.Id;
            FinalValue = data.FinalValue;
            Level = data.Level;
            Name = data.Name;
            Describe = data.Describe;
            LocalNameTag = data.NameTag;
            LocalDesTag = data.DesTag;
            // Enum.Parse throws if the row's effect name is not a JewelEffectType member.
            JewelEffectlType = (JewelEffectType) Enum.Parse(typeof (JewelEffectType), data.JeweEffectlType);

            JewelskillId = data.JewelSkillId;
            Price = data.Price;
            Power = data.Power;

            // SetFinalValue runs on a copy, so the shared skill entry keeps its own values while
            // this jewel's skill takes this jewel's value.
            ThisSkill = Singleton<JewelManager>.Instance.AllJewelSkillDic[JewelskillId].GetCopy();
            ThisSkill.SetFinalValue(FinalValue);
        }

        /// <summary>
        /// A shallow clone: the copy points at the same JewelSkillInfo object, so a SetFinalValue
        /// on either one's skill shows in both.
        /// </summary>
        public SuperJewelInfo GetCopy()
        {
            return MemberwiseClone() as SuperJewelInfo;
        }
    }
}

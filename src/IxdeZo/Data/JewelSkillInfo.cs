/*
 * Turns a serialized JewelSkillData row into a JewelSkillInfo that reports itself through
 * ISkillData as a passive skill. The constructor copies id, description, cooldown, duration and
 * name, and parses the effect string into RoleSkillEffect when one is given. SetFinalValue is then
 * called with the owning jewel's value. GetCopy gives a shallow clone, so each jewel can set its
 * own value on its own copy.
 */
using System;
using System.CodeDom.Compiler;
using IxdeZo.DataInterface;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class JewelSkillData
    {
        public int Id;

        public string Describe;

        public float CD;

        public string SkillName;

        public float LastTime;

        public string SkillEffect;
    }

    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class JewelSkillInfo : ISkillData
    {
        string _SkillName;

        public string SkillName
        {
            get { return _SkillName; }
            set { _SkillName = value; }
        }

        public SkillType SkillType
        {
            get { return SkillType.Passive; }
        }

        RoleSkillEffect _SkillEffect;

        public RoleSkillEffect SkillEffect
        {
            get { return _SkillEffect; }
            private set { _SkillEffect = value; }
        }


        int _SkillID;

        public int SkillID
        {
            get { return _SkillID; }
            set { _SkillID = value; }
        }


        /// <summary>
        /// Reads the CD property declared further down; there is no separate cooldown field behind
        /// it.
        /// </summary>
        public float SkillCD
        {
            get { return CD; }
        }

        float _SkillLastTime;

        public float SkillLastTime
        {
            get { return _SkillLastTime; }
            private set { _SkillLastTime = value; }
        }

        public float SkillValue
        {
            get { return FinalValue; }
        }

        float _SkillFixDamage;

        public float SkillFixDamage
        {
            get { return _SkillFixDamage; }
            private set { _SkillFixDamage = value; }
        }

        public JewelSkillInfo(JewelSkillData data)
        {
            Id = data.Id;
            Describe = data.Describe;
            CD = data.CD;
            SkillLastTime = data.LastTime;
            SkillName = data.SkillName;

            // With a null or empty effect string the field keeps the enum's default value;
            // Enum.Parse throws on any name that is not a RoleSkillEffect member.
            if (!string.IsNullOrEmpty(data.SkillEffect)) //解析宝石技能效果
            {
                SkillEffect = (RoleSkillEffect) Enum.Parse(typeof(RoleSkillEffect), data.SkillEffect);
            }
        }

        int _Id;

        public int Id
        {
            get { return _Id; }
            private set { _Id = value; }
        }

        float _CD;

        public float CD
        {
            get { return _CD; }
            private set { _CD = value; }
        }

        float _FinalValue;

        public float FinalValue
        {
            get { return _FinalValue; }
            private set { _FinalValue = value; }
        }

        string _Describe;

        public string Describe
        {
            get { return _Describe; }
            private set { _Describe = value; }
        }

        public void SetFinalValue(float value)
        {
            FinalValue = value;
            // For these two effects the passed value becomes the duration and FinalValue is pinned
            // to 0.6, e.g. SetFinalValue(5) gives FinalValue 0.6 and SkillLastTime 5, replacing
            // data.LastTime; any other effect keeps data.LastTime and uses 5 as FinalValue.
            if (SkillEffect == RoleSkillEffect.Gem_LightChain || SkillEffect == RoleSkillEffect.Gem_StarFall)
            {
                FinalValue = 0.6f;
                SkillLastTime = value; //这两个的技能数值重定义为时间
            }
        }

        /// <summary>
        /// Every field is a number, an enum or a string, so setters called on the clone leave the
        /// original's values as they were.
        /// </summary>
        public JewelSkillInfo GetCopy()
        {
            return MemberwiseClone() as JewelSkillInfo;
        }


    }
}

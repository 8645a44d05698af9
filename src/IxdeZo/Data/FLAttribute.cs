/*
 * Holds a role's six point attributes as anti-cheat obscured floats and turns them into combat
 * stats. Values are read and written by enum through GetAttriValue and SetAttriValue, and the
 * adding, filtering and conversion helpers go through these two switches. GetFromGrowth builds the
 * points for a level from an FLAttriGrowth. GetSLAttri converts points with the shared conversion
 * table in CommonData. The + operator sums two sets field by field, so base and bonus sets can be
 * combined into one.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// The six first-level (point) attributes of a role. A value type: copies never share state.
    /// </summary>
    public struct FLAttribute
    {
        public ObscuredFloat Strength;
        public ObscuredFloat Agility;
        public ObscuredFloat Intelligence;
        public ObscuredFloat Spirit;
        public ObscuredFloat Stamina;
        public ObscuredFloat Luck;

        /// <summary>
        /// Sets each field to 0 through Clear, giving the starting value that GetFromGrowth and the
        /// + operator then fill in.
        /// </summary>
        public static FLAttribute Empty()
        {
            FLAttribute attri = new FLAttribute();
            attri.Clear();
            return attri;
        }

        public void Clear()
        {
            Strength = 0f;
            Agility = 0f;
            Intelligence = 0f;
            Spirit = 0f;
            Stamina = 0f;
            Luck = 0f;
        }

        /// <summary>
        /// Maps the enum to its field; a value outside the six members returns 0.
        /// </summary>
        public float GetAttriValue(FLAttri attri)
        {
            switch (attri)
            {
                case FLAttri.Strength: return Strength;
                case FLAttri.Agility: return Agility;
                case FLAttri.Intelligence: return Intelligence;
                case FLAttri.Spirit: return Spirit;
                case FLAttri.Stamina: return Stamina;
                case FLAttri.Luck: return Luck;
            }
            return 0f;
        }

        /// <summary>
        /// A value outside the six members matches no case and leaves the struct unchanged.
        /// </summary>
        public void SetAttriValue(FLAttri attri, float value)
        {
            switch (attri)
            {
                case FLAttri.Strength: Strength = value; break;
                case FLAttri.Agility: Agility = value; break;
                case FLAttri.Intelligence: Intelligence = value; break;
                case FLAttri.Spirit: Spirit = value; break;
                case FLAttri.Stamina: Stamina = value; break;
                case FLAttri.Luck: Luck = value; break;
            }
        }

        /// <summary>
        /// Reads the value and writes it back through the two switches; e.g. Luck 3 plus 2 stores
        /// 5. On a struct this changes only the copy it is called on, such as a value returned from
        /// a property.
        /// </summary>
        public void AddAttriValue(FLAttri attri, float value)
        {
            SetAttriValue(attri, GetAttriValue(attri) + value);
        }

        /// <summary>
        /// Plain sum of the six fields, each cast to float to read the obscured value; e.g. 10, 5,
        /// 0, 0, 3 and 2 give 20.
        /// </summary>
        public float CountTotal()
        {
            return (float)Strength + (float)Agility + (float)Intelligence + (float)Spirit + (float)Stamina + (float)Luck;
        }

        /// <summary>
        /// The attributes that are not zero, by attribute.
        /// </summary>
        public Dictionary<FLAttri, float> GetNonEmptyAttriList()
        {
            Dictionary<FLAttri, float> dic = new Dictionary<FLAttri, float>();
            // Walks every FLAttri member; only an exact 0 is dropped, so negative values are kept.
            foreach (FLAttri attri in System.Enum.GetValues(typeof(FLAttri)))
            {
                float value = GetAttriValue(attri);
                if (value != 0f)
                {
                    dic.Add(attri, value);
                }
            }
            return dic;
        }

        /// <summary>
        /// The attribute a hero type gains extra attack from.
        /// </summary>
        public static FLAttri GetMainAttri(HeroType type)
        {
            // Warrior and any type not listed here fall through to Strength.
            switch (type)
            {
                case HeroType.Knight: return FLAttri.Spirit;
                case HeroType.Archer: return FLAttri.Agility;
                case HeroType.Mage: return FLAttri.Intelligence;
                default: return FLAttri.Strength;
            }
        }

        /// <summary>
        /// Converts the points into combat attributes through CommonData.AttriConvertTable; the
        /// hero type's main attribute also adds ExtraAttackWhenMain to its attack kind.
        /// </summary>
        public SLAttribute GetSLAttri(HeroType type)
        {
            SLAttribute sl = SLAttribute.Empty();
            FLAttri main = GetMainAttri(type);
            // Only Warrior and Archer count as physical, so every other type's main-attribute
            // bonus goes to magic attack.
            bool physical = type == HeroType.Warrior || type == HeroType.Archer;
            Dictionary<string, AttriConvertData> table = Singleton<CommonData>.Instance.AttriConvertTable;
            foreach (FLAttri attri in System.Enum.GetValues(typeof(FLAttri)))
            {
                float value = GetAttriValue(attri);
                AttriConvertData convert;
                // Zero points, or an attribute with no row in the table (keyed by the enum name,
                // e.g. "Agility"), add nothing.
                if (value == 0f || !table.TryGetValue(attri.ToString(), out convert))
                {
                    continue;
                }
                // Each combat stat grows by points times that attribute's rate; e.g. 10 Stamina
                // with an HP rate of 5 adds 50 HP.
                sl.HP = sl.HP + value * convert.HP;
                sl.PhyAttack = sl.PhyAttack + value * convert.PhyAttack;
                sl.MagAttack = sl.MagAttack + value * convert.MagAttack;
                sl.Critical = sl.Critical + value * convert.Critical;
                sl.Armour = sl.Armour + value * convert.Armour;
                sl.MagicRes = sl.MagicRes + value * convert.MagicRes;
                sl.Dodge = sl.Dodge + value * convert.Dodge;
                sl.Hit = sl.Hit + value * convert.Hit;
                sl.Tenacity = sl.Tenacity + value * convert.Tenacity;
                sl.Arp = sl.Arp + value * convert.Arp;
                sl.Mgp = sl.Mgp + value * convert.Mgp;
                // The main attribute counts twice, once through the common rates above and again
                // through ExtraAttackWhenMain; e.g. an Archer with 20 Agility and an extra rate of
                // 2 gains 40 more physical attack.
                if (attri == main)
                {
                    if (physical)
                    {
                        sl.PhyAttack = sl.PhyAttack + value * convert.ExtraAttackWhenMain;
                    }
                    else
                    {
                        sl.MagAttack = sl.MagAttack + value * convert.ExtraAttackWhenMain;
                    }
                }
            }
            return sl;
        }

        /// <summary>
        /// The points a hero type has at a level: base plus growth per level above 1.
        /// </summary>
        public static FLAttribute GetFromGrowth(FLAttriGrowth growth, int level, HeroType type)
        {
            FLAttribute attri = Empty();
            if (growth == null)
            {
                return attri;
            }
            // Level 1 or below, including 0 and negatives, applies no growth; e.g. level 10 uses 9
            // steps, so base 5 Strength with growth 1.5 gives 18.5.
            int steps = level > 1 ? level - 1 : 0;
            attri.Strength = growth.BaseAttribute.Strength + growth.GrowAttribute.Strength * steps;
            attri.Agility = growth.BaseAttribute.Agility + growth.GrowAttribute.Agility * steps;
            attri.Intelligence = growth.BaseAttribute.Intelligence + growth.GrowAttribute.Intelligence * steps;
            attri.Spirit = growth.BaseAttribute.Spirit + growth.GrowAttribute.Spirit * steps;
            attri.Stamina = growth.BaseAttribute.Stamina + growth.GrowAttribute.Stamina * steps;
            attri.Luck = growth.BaseAttribute.Luck + growth.GrowAttribute.Luck * steps;
            return attri;
        }

        /// <summary>
        /// Builds a new struct and modifies neither operand; each field is read as a float before
        /// adding.
        /// </summary>
        public static FLAttribute operator +(FLAttribute a, FLAttribute b)
        {
            FLAttribute sum = Empty();
            sum.Strength = (float)a.Strength + (float)b.Strength;
            sum.Agility = (float)a.Agility + (float)b.Agility;
            sum.Intelligence = (float)a.Intelligence + (float)b.Intelligence;
            sum.Spirit = (float)a.Spirit + (float)b.Spirit;
            sum.Stamina = (float)a.Stamina + (float)b.Stamina;
            sum.Luck = (float)a.Luck + (float)b.Luck;
            return sum;
        }
    }
}

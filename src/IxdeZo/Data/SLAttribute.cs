/*
 * Holds a role's twelve combat attributes as ObscuredFloat fields and builds them from equipment
 * rows or pets. GetAttri and SetAttriValue map each SLAttri member to its field. The non-zero
 * dictionary and the + operator walk every enum member through those two switches. A new attribute
 * therefore needs a field, an enum member and a case in both switches. Constructors clear every
 * field first, so whatever the source does not set stays zero.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// The second-level (combat) attributes of a role. A value type: copies never share state.
    /// </summary>
    public struct SLAttribute
    {
        public ObscuredFloat HP;
        public ObscuredFloat PhyAttack;
        public ObscuredFloat MagAttack;
        public ObscuredFloat Critical;
        public ObscuredFloat Armour;
        public ObscuredFloat MagicRes;
        public ObscuredFloat Dodge;
        public ObscuredFloat Hit;
        public ObscuredFloat Tenacity;
        public ObscuredFloat Arp;
        public ObscuredFloat Mgp;
        public ObscuredFloat AttackSpeed;

        /// <summary>
        /// The base attributes of an equipment row.
        /// </summary>
        public SLAttribute(EquipData data) : this()
        {
            // Clear zeroes all twelve fields; the equipment row sets eleven of them, so
            // AttackSpeed stays 0.
            Clear();
            HP = data.HP;
            PhyAttack = data.PhyAttack;
            MagAttack = data.MagAttack;
            Critical = data.Critical;
            Armour = data.Armour;
            MagicRes = data.MagicRes;
            Dodge = data.Dodge;
            Hit = data.Hit;
            Tenacity = data.Tenacity;
            Arp = data.Arp;
            Mgp = data.Mgp;
        }

        /// <summary>
        /// What a pet in a slot adds to its hero: its life and its attack (to either attack kind).
        /// </summary>
        public SLAttribute(PetInfo pet) : this()
        {
            Clear();
            // Pet values are cast to float before storing. FinalAttack goes to both attack fields,
            // so a pet with attack 50 gives PhyAttack 50 and MagAttack 50.
            HP = (float)pet.FinalHp;
            PhyAttack = (float)pet.FinalAttack;
            MagAttack = (float)pet.FinalAttack;
        }

        /// <summary>
        /// Every field is explicitly set to 0 through Clear.
        /// </summary>
        public static SLAttribute Empty()
        {
            SLAttribute attri = new SLAttribute();
            attri.Clear();
            return attri;
        }

        public void Clear()
        {
            HP = 0f;
            PhyAttack = 0f;
            MagAttack = 0f;
            Critical = 0f;
            Armour = 0f;
            MagicRes = 0f;
            Dodge = 0f;
            Hit = 0f;
            Tenacity = 0f;
            Arp = 0f;
            Mgp = 0f;
            AttackSpeed = 0f;
        }

        /// <summary>
        /// A value outside the twelve enum members falls through the switch and reads as 0.
        /// </summary>
        public float GetAttri(SLAttri attri)
        {
            switch (attri)
            {
                case SLAttri.HP: return HP;
                case SLAttri.PhyAttack: return PhyAttack;
                case SLAttri.MagAttack: return MagAttack;
                case SLAttri.Critical: return Critical;
                case SLAttri.Armour: return Armour;
                case SLAttri.MagicRes: return MagicRes;
                case SLAttri.Dodge: return Dodge;
                case SLAttri.Hit: return Hit;
                case SLAttri.Tenacity: return Tenacity;
                case SLAttri.Arp: return Arp;
                case SLAttri.Mgp: return Mgp;
                case SLAttri.AttackSpeed: return AttackSpeed;
            }
            return 0f;
        }

        /// <summary>
        /// A value outside the twelve enum members matches no case, so nothing is written.
        /// </summary>
        public void SetAttriValue(SLAttri attri, float value)
        {
            switch (attri)
            {
                case SLAttri.HP: HP = value; break;
                case SLAttri.PhyAttack: PhyAttack = value; break;
                case SLAttri.MagAttack: MagAttack = value; break;
                case SLAttri.Critical: Critical = value; break;
                case SLAttri.Armour: Armour = value; break;
                case SLAttri.MagicRes: MagicRes = value; break;
                case SLAttri.Dodge: Dodge = value; break;
                case SLAttri.Hit: Hit = value; break;
                case SLAttri.Tenacity: Tenacity = value; break;
                case SLAttri.Arp: Arp = value; break;
                case SLAttri.Mgp: Mgp = value; break;
                case SLAttri.AttackSpeed: AttackSpeed = value; break;
            }
        }

        /// <summary>
        /// The attributes that are not zero, by attribute.
        /// </summary>
        public Dictionary<SLAttri, float> GetNonEmptyAttriList()
        {
            Dictionary<SLAttri, float> dic = new Dictionary<SLAttri, float>();
            // Each member is visited once, so keys are never duplicated and Add cannot throw.
            foreach (SLAttri attri in System.Enum.GetValues(typeof(SLAttri)))
            {
                float value = GetAttri(attri);
                // The comparison is exact: a tiny value such as 0.0001 is still listed.
                if (value != 0f)
                {
                    dic.Add(attri, value);
                }
            }
            return dic;
        }

        /// <summary>
        /// The operands are struct copies, so neither side changes.
        /// </summary>
        public static SLAttribute operator +(SLAttribute a, SLAttribute b)
        {
            // Sums field by field over every enum member: HP 100 plus HP 30 gives HP 130, and the
            // other fields add the same way.
            SLAttribute sum = Empty();
            foreach (SLAttri attri in System.Enum.GetValues(typeof(SLAttri)))
            {
                sum.SetAttriValue(attri, a.GetAttri(attri) + b.GetAttri(attri));
            }
            return sum;
        }
    }
}

/*
 * Describes, through read-only properties, everything a fight reads from one role, hero or
 * monster: its identity and level, model size and collider, movement and attack timing, combat
 * stats, and the skills, geniuses, jewel skills and pets it brings.
 */
using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// The data a role (hero or monster) brings into a fight.
    /// </summary>
    public interface IRoleData
    {
        string RoleName { get; }
        RoleTypeEnum RoleType { get; }
        int RoleID { get; }
        int RoleLevel { get; }
        int MaterialID { get; }
        float Height { get; }
        float ColliderRadius { get; }
        RoleFightMode FightMode { get; }
        float MoveSpeed { get; }
        float AttackInterval { get; }
        float ShootRange { get; }
        float ScaleValue { get; }
        DamageType DamageType { get; }
        float MaxHP { get; }
        float Attack { get; }
        float Armour { get; }
        float MagicRes { get; }
        float Dodge { get; }
        float Hit { get; }
        float Tenacity { get; }
        float Crit { get; }
        float Arp { get; }
        float Mgp { get; }
        /// <summary>
        /// Hero and monster skills arrive as ISkillData, the same interface that each IPetData uses
        /// for its own skill list.
        /// </summary>
        List<ISkillData> MySkillList { get; }
        List<IGeniusData> MyGeniusList { get; }
        List<JewelSkillInfo> MyJewelSkillList { get; }
        List<IPetData> MyPetList { get; }
    }
}

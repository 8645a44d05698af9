// The role of a wandering ghost: another player's hero model walking the stage, which fights no one until clicked.
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.Skill;

namespace IxdeZo.Role
{
    /// <summary>
    /// Fixed fighting numbers for a ghost role; only the name comes from the constructor. It is not
    /// an enemy, so RoleManager.CreateRole gives it a Hero, and because the data is a GhostHeroData
    /// it also gets a GhostAI. It has zero attack, zero shoot range and no skills.
    /// </summary>
    public class GhostHeroData : IRoleBehaviorData
    {
        private readonly string roleName;
        private readonly List<RoleSkillData> skills = new List<RoleSkillData>();

        public GhostHeroData(string roleName)
        {
            this.roleName = roleName;
        }

        public string RoleName { get { return roleName; } }
        public RoleTypeEnum RoleType { get { return RoleTypeEnum.Hero; } }
        public bool IsEnemy { get { return false; } }
        public float ShootRange { get { return 0f; } }
        public float MoveSpeed { get { return 3f; } }
        public float AttackInterval { get { return 1f; } }
        /// <summary>
        /// With the default HPMultiplier the ghost starts at 1 HP, so a single hit of 1 or more
        /// kills it.
        /// </summary>
        public float MaxHP { get { return 1f; } }
        public float Attack { get { return 0f; } }
        public float ScaleValue { get { return 1f; } }
        public List<RoleSkillData> Skills { get { return skills; } }
    }
}

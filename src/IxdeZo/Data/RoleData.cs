// A role of the stage built from a hero's or monster's data: its fighting numbers, skills and the HP share it starts with.
using System.Collections.Generic;
using IxdeZo.DataInterface;
using IxdeZo.Role;
using IxdeZo.Skill;

namespace IxdeZo.Data
{
    public class RoleData : IRoleBehaviorData
    {
        public IRoleData Data;

        /// <summary>
        /// The share of MaxHP the role starts with (a guild or world boss keeps the server's HP).
        /// </summary>
        public float CurHPRatio = 1f;

        private readonly List<RoleSkillData> skills = new List<RoleSkillData>();

        /// <summary>
        /// Enemy by default: the player's hero and team mate are set friendly by RoleDataManager.
        /// </summary>
        public RoleData(IRoleData data)
        {
            Data = data;
            IsEnemy = true;
        }

        public bool IsEnemy { get; set; }

        public string RoleName { get { return Data.RoleName; } }
        public RoleTypeEnum RoleType { get { return Data.RoleType; } }
        public float ShootRange { get { return Data.ShootRange; } }
        public float MoveSpeed { get { return Data.MoveSpeed; } }
        public float AttackInterval { get { return Data.AttackInterval; } }
        public float MaxHP { get { return Data.MaxHP; } }
        public float Attack { get { return Data.Attack; } }
        public float ScaleValue { get { return Data.ScaleValue; } }

        /// <summary>
        /// Follows the data's skill list: a skill gained later is added, and the ones kept keep
        /// their cooldown.
        /// </summary>
        public List<RoleSkillData> Skills
        {
            get
            {
                List<ISkillData> current = Data.MySkillList;
                skills.RemoveAll(s => !current.Contains(s.SkillBaseData));
                foreach (ISkillData skill in current)
                {
                    if (!skills.Exists(s => s.SkillBaseData == skill))
                    {
                        skills.Add(new RoleSkillData(skill));
                    }
                }
                return skills;
            }
        }
    }
}

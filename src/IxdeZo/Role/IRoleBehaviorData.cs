// What a fighting role on the stage is made from: its name (model), side, fighting numbers and skills.
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.Skill;

namespace IxdeZo.Role
{
    public interface IRoleBehaviorData
    {
        string RoleName { get; }
        RoleTypeEnum RoleType { get; }
        /// <summary>
        /// Enemies become Monster roles, the others Hero roles.
        /// </summary>
        bool IsEnemy { get; }
        float ShootRange { get; }
        float MoveSpeed { get; }
        float AttackInterval { get; }
        float MaxHP { get; }
        float Attack { get; }
        float ScaleValue { get; }
        List<RoleSkillData> Skills { get; }
    }
}

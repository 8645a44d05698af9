// Auto skill: uses each of a role's skills on the nearest enemy as soon as it is off cooldown.
using IxdeZo.Data;
using IxdeZo.Role;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.Skill
{
    public class SkillAICpt : MonoBehaviour
    {
        private RoleCpt role;

        public void Initialize(RoleCpt owner)
        {
            role = owner;
        }

        private void Update()
        {
            if (role == null || role.IsDead || !IxdeZo.Utils.Singleton<StageShell>.Instance.IsStart || role.FindTarget() == null)
            {
                return;
            }
            foreach (RoleSkillData skill in role.RoleBehaviorData.Skills)
            {
                // Passive skills (pet and jewel attributes) are never cast, and a hero casts only
                // the skills put in its skill slots.
                if (skill.SkillBaseData.SkillType == SkillType.Passive || (skill.SkillBaseData is SkillInfo && !((SkillInfo)skill.SkillBaseData).IsSelect))
                {
                    continue;
                }
                if (skill.IsReady)
                {
                    role.TriggerSkill(skill);
                }
            }
        }
    }
}

// A skill a fighting role carries, with the cooldown it has left.
using IxdeZo.DataInterface;

namespace IxdeZo.Skill
{
    public class RoleSkillData
    {
        public ISkillData SkillBaseData;

        /// <summary>
        /// Seconds until the skill can be used again.
        /// </summary>
        public float SkillCDRemain;

        public RoleSkillData(ISkillData skill)
        {
            SkillBaseData = skill;
        }

        public bool IsReady { get { return SkillCDRemain <= 0f; } }

        public void StartCD()
        {
            SkillCDRemain = SkillBaseData.SkillCD;
        }

        public void Tick(float deltaTime)
        {
            if (SkillCDRemain > 0f)
            {
                SkillCDRemain -= deltaTime;
            }
        }
    }
}

using IxdeZo.Data;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// A skill as the fight sees it: hero, monster, jewel and pet skills and pet assist attributes.
    /// </summary>
    public interface ISkillData
    {
        string SkillName { get; }
        SkillType SkillType { get; }
        RoleSkillEffect SkillEffect { get; }
        int SkillID { get; }
        float SkillCD { get; }
        float SkillLastTime { get; }
        float SkillValue { get; }
        float SkillFixDamage { get; }
    }
}

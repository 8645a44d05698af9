/*
 * Two skill kinds, Active and Passive, with values 0 and 1.
 */
namespace IxdeZo.Data
{
    public enum SkillType
    {
        Active,
        Passive
    }
}

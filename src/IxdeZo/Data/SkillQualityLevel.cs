// The quality tiers of a talent (blue, purple, gold), numbered like the item frame colours.
namespace IxdeZo.Data
{
    public enum SkillQualityLevel
    {
        Blue = 3,
        Purple = 4,
        Gold = 5
    }
}

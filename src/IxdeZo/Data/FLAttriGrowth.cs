/*
 * Copies one hero config row into two FLAttribute structs: six level-1 point values into
 * BaseAttribute and six per-level increments into GrowAttribute. FLAttribute.GetFromGrowth later
 * adds growth times the number of levels above 1 to the base.
 */
namespace IxdeZo.Data
{
    /// <summary>
    /// A hero's level-1 attributes and their growth per level (FLAttribute.GetFromGrowth).
    /// </summary>
    public class FLAttriGrowth
    {
        public FLAttribute BaseAttribute;
        public FLAttribute GrowAttribute;

        public FLAttriGrowth(HeroData data)
        {
            BaseAttribute = FLAttribute.Empty();
            GrowAttribute = FLAttribute.Empty();
            // A null row leaves both structs at zero, so GetFromGrowth returns all-zero points at
            // every level.
            if (data == null)
            {
                return;
            }
            BaseAttribute.Strength = data.Strength;
            BaseAttribute.Agility = data.Agility;
            BaseAttribute.Intelligence = data.Intelligence;
            BaseAttribute.Spirit = data.Spirit;
            BaseAttribute.Stamina = data.Stamina;
            BaseAttribute.Luck = data.Luck;
            GrowAttribute.Strength = data.StrengthGrowth;
            GrowAttribute.Agility = data.AgilityGrowth;
            GrowAttribute.Intelligence = data.IntelligenceGrowth;
            GrowAttribute.Spirit = data.SpiritGrowth;
            GrowAttribute.Stamina = data.StaminaGrowth;
            GrowAttribute.Luck = data.LuckGrowth;
        }
    }
}

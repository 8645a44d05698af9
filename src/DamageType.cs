/// <summary>
/// The two kinds of damage a hit deals: physical or magic.
/// </summary>
public enum DamageType
{
    PhysicalDamage,
    MagicDamage
}

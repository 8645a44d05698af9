namespace IxdeZo.Data
{
    /// <summary>
    /// The fight effect of a skill; config rows name it.
    /// </summary>
    public enum RoleSkillEffect
    {
        None,
        Blink_Reporter,
        Gem_LightChain,
        Gem_StarFall,
        PureMind_Rabbit,
        Reborn_Frog
    }
}

namespace IxdeZo.Data
{
    /// <summary>
    /// Each name is also an FLAttri name.
    /// </summary>
    public enum JewelEffectType
    {
        Strength,
        Agility,
        Intelligence,
        Spirit,
        Stamina,
        Luck
    }
}

namespace IxdeZo.Data
{
    /// <summary>
    /// First-level (hero point) attributes.
    /// </summary>
    public enum FLAttri
    {
        Strength,
        Agility,
        Intelligence,
        Spirit,
        Stamina,
        Luck
    }
}

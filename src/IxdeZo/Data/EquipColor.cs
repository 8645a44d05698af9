namespace IxdeZo.Data
{
    /// <summary>
    /// Equipment quality, lowest first (compared with >=).
    /// </summary>
    public enum EquipColor
    {
        White = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
        Gold = 4
    }
}

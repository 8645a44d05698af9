namespace IxdeZo.Data
{
    /// <summary>
    /// Jewel kind (Super sorts before Common); Offensive/Defensive name the jewel boxes.
    /// </summary>
    public enum JewelType
    {
        Common = 0,
        Super = 1,
        Offensive = 2,
        Defensive = 3
    }
}

namespace IxdeZo.Data
{
    /// <summary>
    /// Which hero types a genius suits; config rows name it (GeniusData.GeniusOccupationType).
    /// </summary>
    public enum GeniusOccupationType
    {
        All,
        Warrior,
        Knight,
        Archer,
        Mage
    }
}

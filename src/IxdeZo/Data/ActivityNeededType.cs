namespace IxdeZo.Data
{
    /// <summary>
    /// What a buyer must own for a seven-day diamond offer.
    /// </summary>
    public enum ActivityNeededType
    {
        MonthCard,
        UltraCard,
        Privilege
    }
}

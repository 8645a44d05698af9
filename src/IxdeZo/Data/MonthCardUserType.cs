namespace IxdeZo.Data
{
    /// <summary>
    /// The best card a hero holds; (int)value - 1 is the card type shown by name plates (0 = none).
    /// </summary>
    public enum MonthCardUserType
    {
        Normal = 1,
        MonthCard = 2,
        UltraCard = 3
    }
}

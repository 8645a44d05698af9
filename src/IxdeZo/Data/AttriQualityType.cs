namespace IxdeZo.Data
{
    /// <summary>
    /// Quality of a pet assist attribute; config rows name it.
    /// </summary>
    public enum AttriQualityType
    {
        C,
        B,
        A,
        S,
        SS
    }
}

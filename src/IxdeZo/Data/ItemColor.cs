namespace IxdeZo.Data
{
    /// <summary>
    /// Item quality, lowest first; config rows name it (ItemData.IColor).
    /// </summary>
    public enum ItemColor
    {
        White,
        Green,
        Blue,
        Purple,
        Gold
    }
}

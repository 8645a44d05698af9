namespace IxdeZo.Data
{
    /// <summary>
    /// Pet quality, lowest first (pets sort by it); config rows name it.
    /// </summary>
    public enum PetQualityType
    {
        C,
        B,
        A,
        S,
        SS
    }
}

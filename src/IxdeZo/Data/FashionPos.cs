namespace IxdeZo.Data
{
    /// <summary>
    /// Fashion slot; the code casts 1..6 to it.
    /// </summary>
    public enum FashionPos
    {
        Helmet = 1,
        Mask = 2,
        Bracer = 3,
        Weapon = 4,
        Belt = 5,
        Wing = 6
    }
}

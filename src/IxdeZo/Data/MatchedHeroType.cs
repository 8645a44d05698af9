namespace IxdeZo.Data
{
    /// <summary>
    /// Which hero type may use an item; NONE (0) means any. Names match HeroType's.
    /// </summary>
    public enum MatchedHeroType
    {
        NONE = 0,
        Warrior,
        Knight,
        Archer,
        Mage
    }
}

namespace IxdeZo.Data
{
    /// <summary>
    /// The currency a price is paid in.
    /// </summary>
    public enum UsedItemType
    {
        Diamond,
        Gold,
        Friend,
        GuildGold,
        CourageEssence,
        Fashion,
        PetCoin
    }
}

namespace IxdeZo.Data
{
    /// <summary>
    /// A counted daily purchase; parsed by name from RefreshTimesPriceData.PurchaseType.
    /// </summary>
    public enum PurchaseTimesType
    {
        Stage,
        Dungeon,
        Pvp,
        FastFight,
        PurchaseGold,
        BlackStore,
        GuildStore,
        WorldStore,
        DressStore,
        PetDrawing,
        GuildTask,
        Build,
        Adventure
    }
}

namespace IxdeZo.Data
{
    /// <summary>
    /// The item sources the item-source popup (ItemFromDetailPopupUI) tells apart, as values of
    /// ItemInfo.FromType. Config rows only use "Store" for items that no dungeon drops.
    /// </summary>
    public static class ItemGetFromType
    {
        /// <summary>Bought, not dropped by a dungeon: the popup shows the generic tip and leads to the big map.</summary>
        public const ItemFromType NotFromDungeon = ItemFromType.Store;

        /// <summary>Dropped by the dungeon ItemInfo.FromDungeonId names.</summary>
        public const ItemFromType FromDungeon = ItemFromType.Dungeon;
    }
}

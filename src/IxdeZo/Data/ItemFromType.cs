namespace IxdeZo.Data
{
    /// <summary>
    /// Where an item is obtained; config rows name it (ItemData.ItemFromType). The item-source popup
    /// (ItemFromDetailPopupUI) tells a dungeon drop (ItemInfo.FromDungeonId) from the rest.
    /// </summary>
    public enum ItemFromType
    {
        FromDungeon,
        NotFromDungeon
    }
}

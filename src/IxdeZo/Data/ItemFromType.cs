namespace IxdeZo.Data
{
    /// <summary>
    /// Where an item is obtained; config rows name it (ItemData.ItemFromType).
    /// </summary>
    public enum ItemFromType
    {
        None,
        Stage,
        Dungeon,
        Secret,
        Store,
        PetDrawing,
        Activity
    }
}

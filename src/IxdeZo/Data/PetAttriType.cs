namespace IxdeZo.Data
{
    /// <summary>
    /// A pet assist attribute; the value is the assist attribute id.
    /// </summary>
    public enum PetAttriType
    {
        AddGold = 1,
        AddEquipRate = 2,
        AddExp = 3
    }
}

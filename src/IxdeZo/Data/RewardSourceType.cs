namespace IxdeZo.Data
{
    /// <summary>
    /// Where a granted reward came from (analytics and per-source rules).
    /// </summary>
    public enum RewardSourceType
    {
        Other,
        NormalStage,
        DungeonStage,
        Mail,
        Task,
        Activity,
        ActivityOnce,
        ActivityTence,
        Pet,
        PetOnce,
        PetTence,
        DiamondBuy,
        FromItem,
        Make,
        Store
    }
}

namespace IxdeZo.Data
{
    /// <summary>
    /// The game value a refreshed task reads (TaskDataHelper); config rows name it.
    /// </summary>
    public enum TaskType
    {
        HeroLevel,
        MaxStage,
        TotalPower,
        PvpRank,
        PurchaseDiamond,
        UpgradeLevel,
        GeniusNum,
        PetNum
    }
}

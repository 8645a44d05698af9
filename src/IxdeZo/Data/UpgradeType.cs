namespace IxdeZo.Data
{
    /// <summary>
    /// What the next step of the hero's progression is: an upgrade (odd levels) or a rebirth (even levels).
    /// </summary>
    public enum UpgradeType
    {
        Upgrade,
        Reborn
    }
}

namespace IxdeZo.Data
{
    /// <summary>
    /// Kind of a reward. Config tables give it as an int (AllRandomData.ThisRandomType) or a name, and rewards sort by the int.
    /// </summary>
    public enum CommonRewardType
    {
        Gold = 0,
        Diamond = 1,
        Honour = 2,
        Melten = 3,
        GuildGold = 4,
        VipValue = 5,
        CourageEssence = 6,
        SoulCoin = 7,
        Genius = 8,
        GeniusFrag = 9,
        Item = 10,
        Equip = 11,
        Pet = 12,
        PetFrag = 13,
        Jewel = 14,
        Fashion = 15,
        FashionReward = 16
    }
}

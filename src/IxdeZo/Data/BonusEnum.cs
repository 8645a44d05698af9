/*
 * Three bonus kinds; no values are set, so they count from zero.
 */
namespace IxdeZo.Data
{
    public enum BonusEnum
    {
        AllExtraExp,
        AllExtraGold,
        OfflineBonus
    }
}

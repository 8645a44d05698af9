/*
 * The eight equipment slots, in declared order from Weapon to Ring.
 */
namespace IxdeZo.Data
{
    public enum EquipPos
    {
        Weapon,
        OHWeapon,
        Helmet,
        Armour,
        Glove,
        Boots,
        Necklace,
        Ring
    }
}

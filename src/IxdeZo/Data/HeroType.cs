/*
 * The four hero classes, named by string in config and server data.
 */
namespace IxdeZo.Data
{
    public enum HeroType
    {
        Warrior,
        Knight,
        Archer,
        Mage
    }
}

// Which double-reward or discount activity a notice page shows.
namespace IxdeZo.Data
{
    public enum DoubleActivityType
    {
        DoubleDungeon,
        DoubleSecret,
        DoublePvp,
        GeniusDiscount,
        PetDiscount,
        MakeDiscount
    }
}

/*
 * Names the four kinds a genius can be, in declared order.
 */
namespace IxdeZo.Data
{
    public enum GeniusType
    {
        Plunder,
        MagicGuardConvert,
        PhysicalDefenceConvert,
        MasterCollect
    }
}

/*
 * Three genius source kinds: Stage, Store and PrivilegeGift.
 */
namespace IxdeZo.Data
{
    public enum GeniusSourceType
    {
        Stage,
        Store,
        PrivilegeGift
    }
}

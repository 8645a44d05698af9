/*
 * Declares five named values, numbered zero to four by default.
 */
namespace IxdeZo.Data
{
    public enum RandomType
    {
        GoldOnce,
        GoldTence,
        SilverOnce,
        SilverTence,
        Store
    }
}

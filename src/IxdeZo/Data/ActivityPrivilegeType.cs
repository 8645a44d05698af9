// What a privilege gift pack asks of the buyer: the month card, the ultra card, or (any other value) that VIP level.
namespace IxdeZo.Data
{
    public static class ActivityPrivilegeType
    {
        public const int MONTH_CARD = 100;
        public const int ULTRA_CARD = 101;
    }
}

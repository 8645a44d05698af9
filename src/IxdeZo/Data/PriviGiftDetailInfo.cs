// A gift pack sold in an activity for diamonds to players with a card or VIP level (PriviType, see ActivityPrivilegeType), a few times each.
namespace IxdeZo.Data
{
    public class PriviGiftDetailInfo : ActivityDetailInfo
    {
        public int PriviType;
        public int Price;
        /// <summary>
        /// The discount text shown on the pack.
        /// </summary>
        public string Discount;
        public int AvailableTimes;
        public int ReceiveTimes;
    }
}

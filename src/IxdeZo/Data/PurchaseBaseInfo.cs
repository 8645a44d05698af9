using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// A product sold for money, as the payment flow (SDKPayMentManager) sees it.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class PurchaseBaseInfo
    {
        public string ProductID;
        public string ProductName;
        public string ProductDescribe;
        public ObscuredInt Price;
        public ObscuredInt RewardDiamond;
        /// <summary>
        /// How often this hero bought the product (part of the order id).
        /// </summary>
        public ObscuredInt PurchaseTimes;

        /// <summary>
        /// Called when a purchase of the product has been delivered.
        /// </summary>
        public virtual void PurchaseSuccess()
        {
            PurchaseTimes = (int)PurchaseTimes + 1;
        }
    }
}

using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// A product of the purchase table: a diamond pack (first purchase bonus, repeat bonus) or a
    /// month/ultra card.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class PurchaseInfo : PurchaseBaseInfo
    {
        public int PurchaseID;
        public ObscuredInt FirstDiamond;
        public ObscuredInt BonusDiamond;
        /// <summary>
        /// "MonthCard", "UltraCard", or empty for a diamond pack.
        /// </summary>
        public string CardType;

        public PurchaseInfo(PurchaseData data)
        {
            PurchaseID = data.PurchaseID;
            ProductID = data.ProductID;
            ProductName = data.ProductName;
            ProductDescribe = data.ProductDescribe;
            Price = data.Price;
            RewardDiamond = data.RewardDiamond;
            FirstDiamond = data.FirstDiamond;
            BonusDiamond = data.BonusDiamond;
            CardType = data.CardType;
            PurchaseTimes = 0;
        }

        /// <summary>
        /// A card purchase also tells listeners ("purchaseMonthCard" / "purchaseUltraCard").
        /// </summary>
        public override void PurchaseSuccess()
        {
            base.PurchaseSuccess();
            if (CardType == "MonthCard")
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "purchaseMonthCard");
            }
            else if (CardType == "UltraCard")
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "purchaseUltraCard");
            }
        }
    }
}

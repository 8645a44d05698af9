namespace IxdeZo.Data
{
    /// <summary>
    /// Buying gold with diamonds: a purchase gives BaseMin minutes of the current stage's gold and
    /// costs the day's next gold purchase price; the day's purchases are limited by VIP level.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class PurchaseGoldManager : Singleton<PurchaseGoldManager>
    {
        /// <summary>
        /// The minutes of stage gold one purchase gives.
        /// </summary>
        public float BaseMin = 120f;

        int PriceOf(int purchaseIndex)
        {
            return (int)Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.PurchaseGold, purchaseIndex);
        }

        /// <summary>
        /// The price of the day's next purchase.
        /// </summary>
        public int BuyOncePrice { get { return PriceOf((int)Singleton<DailyDataManager>.Instance.PurchaseGoldTime_Num); } }

        /// <summary>
        /// The price of the day's next five purchases together.
        /// </summary>
        public int Buy5Price
        {
            get
            {
                int first = (int)Singleton<DailyDataManager>.Instance.PurchaseGoldTime_Num;
                int total = 0;
                for (int i = 0; i < 5; i++)
                {
                    total += PriceOf(first + i);
                }
                return total;
            }
        }

        /// <summary>
        /// The gold one purchase gives.
        /// </summary>
        public float RewardGoldOnce
        {
            get
            {
                StageInfo stage = Singleton<StageManager>.Instance.CurrentStage;
                return stage == null ? 0f : stage.GoldPerMin * BaseMin;
            }
        }

        /// <summary>
        /// One purchase, when one is left today and the diamonds suffice.
        /// </summary>
        public void BuyOnce()
        {
            if (!Singleton<DailyDataManager>.Instance.IsRefreshTimeAvailable(PurchaseTimesType.PurchaseGold))
            {
                return;
            }
            GiveGold(1);
        }

        /// <summary>
        /// Five purchases at once, when five are left today and the diamonds suffice.
        /// </summary>
        public void BuyFive()
        {
            if ((int)Singleton<DailyDataManager>.Instance.LeftPurchaseGoldTime < 5)
            {
                MessageHelper.ShowTimesUsedUpMessage(PurchaseTimesType.PurchaseGold);
                return;
            }
            if (!RewardHelper.IsCostAvailable(UsedItemType.Diamond, Buy5Price, LocalizationHelper.FormatString("LOCAL_TEXT_CS_370"), IxviVexDataLog.ConsumeChangeType.PurchaseGoldFifth))
            {
                return;
            }
            GiveGold(5);
        }

        void GiveGold(int times)
        {
            HeroInfo hero = User.Me.CurHero;
            hero.Gold = (float)hero.Gold + RewardGoldOnce * times;
            Singleton<DailyDataManager>.Instance.PurchaseGoldTime_Num = (int)Singleton<DailyDataManager>.Instance.PurchaseGoldTime_Num + times;
            Singleton<MessageManager>.Instance.CastEvent("Data", null, times, "PurchaseGold");
        }
    }
}

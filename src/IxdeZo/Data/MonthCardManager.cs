using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's month and ultra cards, as the server reports them in the login, refresh and
    /// purchase replies: days left, whether today's card reward was taken, and whether cards
    /// are sold at all.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class MonthCardManager : Singleton<MonthCardManager>
    {
        int monthCardDays;
        int ultraCardDays;
        PurchaseInfo monthCardPurchaseInfo;
        PurchaseInfo ultraCardPurchaseInfo;

        /// <summary>
        /// Whether cards (and the rank and activity entries) are open on this server.
        /// </summary>
        public bool IsCardOpen = true;
        public bool HasTodayMonthCardGet;
        public bool HasTodayUltraCardGet;

        public bool IsMonthCardUser { get { return monthCardDays > 0; } }
        public bool IsUltraCardUser { get { return ultraCardDays > 0; } }

        public MonthCardUserType CurrentUserType
        {
            get
            {
                if (IsUltraCardUser)
                {
                    return MonthCardUserType.UltraCard;
                }
                return IsMonthCardUser ? MonthCardUserType.MonthCard : MonthCardUserType.Normal;
            }
        }

        /// <summary>
        /// The month card product of the purchase table.
        /// </summary>
        public PurchaseInfo MonthCardPurchaseInfo
        {
            get
            {
                if (monthCardPurchaseInfo == null)
                {
                    monthCardPurchaseInfo = FindCardProduct("MonthCard");
                }
                return monthCardPurchaseInfo;
            }
        }

        /// <summary>
        /// The ultra card product of the purchase table.
        /// </summary>
        public PurchaseInfo UltraCardPurchaseInfo
        {
            get
            {
                if (ultraCardPurchaseInfo == null)
                {
                    ultraCardPurchaseInfo = FindCardProduct("UltraCard");
                }
                return ultraCardPurchaseInfo;
            }
        }

        PurchaseInfo FindCardProduct(string cardType)
        {
            foreach (PurchaseInfo info in Singleton<PurchaseManager>.Instance.ProductDic.Values)
            {
                if (info.CardType == cardType)
                {
                    return info;
                }
            }
            // A table without the card still gives an object whose purchase is reported.
            return new PurchaseInfo(new PurchaseData { ProductID = string.Empty, CardType = cardType });
        }

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<AccountManager>.Instance.ServerDataEvent += HandleLoginOrRefreshEvent;
        }

        /// <summary>
        /// Reads the card fields a login, refresh or purchase reply carries: monthCardDays,
        /// ultraCardDays, monthCardGetToday, ultraCardGetToday and isCardOpen.
        /// </summary>
        public void HandleLoginOrRefreshEvent(JsonData data)
        {
            if (data == null || !data.IsObject)
            {
                return;
            }
            if (data.ContainsKey("monthCardDays"))
            {
                monthCardDays = int.Parse(data["monthCardDays"].ToString());
            }
            if (data.ContainsKey("ultraCardDays"))
            {
                ultraCardDays = int.Parse(data["ultraCardDays"].ToString());
            }
            if (data.ContainsKey("monthCardGetToday"))
            {
                HasTodayMonthCardGet = bool.Parse(data["monthCardGetToday"].ToString());
            }
            if (data.ContainsKey("ultraCardGetToday"))
            {
                HasTodayUltraCardGet = bool.Parse(data["ultraCardGetToday"].ToString());
            }
            if (data.ContainsKey("isCardOpen"))
            {
                IsCardOpen = bool.Parse(data["isCardOpen"].ToString());
            }
        }

        public override void InitNewHeroData()
        {
            monthCardDays = 0;
            ultraCardDays = 0;
            HasTodayMonthCardGet = false;
            HasTodayUltraCardGet = false;
        }
    }
}

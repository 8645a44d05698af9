// First-commit code opens this window (CastleWindow btn_monthcard, ItemFromDetailPopupUI, PriGiftItemUI,
// SevenDayDiamondActivity) and no file held it: the month and ultra cards of MonthCardManager, each with the product's
// name, description and price and a button that buys it through SDKPayMentManager.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Both card panels share one layout, and each is searched for its own btn_purchase,
    /// label_name, label_describe, label_price and active children, so the two must use the same
    /// child names.
    /// </summary>
    public class MonthCardPopupUI : MMUIBaseWindow
    {
        GameObject monthCard;
        GameObject ultraCard;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            monthCard = MMUIHelper.FindDeepChild(gameObject, "monthCard").gameObject;
            ultraCard = MMUIHelper.FindDeepChild(gameObject, "ultraCard").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The PurchaseInfo is read from MonthCardManager when the button is clicked, not kept
            // from when the window opened, so a changed product is picked up.
            UIEventListener.Get(MMUIHelper.FindDeepChild(monthCard, "btn_purchase").gameObject).onClick = (GameObject button) =>
            {
                // The popup stays open while the purchase starts; nothing here redraws the cards
                // afterwards.
                Singleton<SDKPayMentManager>.Instance.StartPurchase(Singleton<MonthCardManager>.Instance.MonthCardPurchaseInfo);
            };
            UIEventListener.Get(MMUIHelper.FindDeepChild(ultraCard, "btn_purchase").gameObject).onClick = (GameObject button) =>
            {
                Singleton<SDKPayMentManager>.Instance.StartPurchase(Singleton<MonthCardManager>.Instance.UltraCardPurchaseInfo);
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("MonthCardPopup");
            };
        }

        /// <summary>
        /// A card the hero holds shows its "active" mark.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            // Both cards are filled again on every open, so the active marks follow the current
            // IsMonthCardUser and IsUltraCardUser flags.
            base.OnWindowOpen(hash, windowInfoData);
            ShowCard(monthCard, Singleton<MonthCardManager>.Instance.MonthCardPurchaseInfo, Singleton<MonthCardManager>.Instance.IsMonthCardUser);
            ShowCard(ultraCard, Singleton<MonthCardManager>.Instance.UltraCardPurchaseInfo, Singleton<MonthCardManager>.Instance.IsUltraCardUser);
        }

        /// <summary>
        /// Looks up the card's children on every call instead of caching them, and writes the price
        /// as its plain ToString.
        /// </summary>
        void ShowCard(GameObject card, PurchaseInfo info, bool isActive)
        {
            MMUIHelper.FindDeepChild<UILabel>(card, "label_name").text = info.ProductName;
            MMUIHelper.FindDeepChild<UILabel>(card, "label_describe").text = info.ProductDescribe;
            MMUIHelper.FindDeepChild<UILabel>(card, "label_price").text = info.Price.ToString();
            // The active mark is hidden when the hero does not hold that card, so a card that
            // lapses loses its mark on the next open.
            MMUIHelper.FindDeepChild(card, "active").gameObject.SetActive(isActive);
        }
    }
}

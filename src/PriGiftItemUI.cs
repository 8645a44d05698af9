/*
 * Shows one privilege gift offer and handles its buy button. SetThisActivity stores a
 * PriviGiftDetailInfo and redraws the name, discount, remaining count, rewards, price and which
 * button is visible. Awake must have run first so the widgets are found. GetReward checks
 * eligibility, completion and diamonds in that order before asking EDActivityManager for the gift.
 */
using UnityEngine;
using System;
using IxdeZo;
using IxdeZo.Data;
using FensaVel.UI;
using IxdeZo.UI;

public class PriGiftItemUI : MonoBehaviour
{
    #region private field
    private UILabel label_name;
    private GameObject btn_get;
    private UILabel label_price;
    private GameObject btn_finish;
    private RewardPanelHelper rewardPanel;
    private UILabel label_discount;
    private UILabel label_leftTime;
    #endregion

    #region private field
    private PriviGiftDetailInfo pgDetailInfo;
    #endregion

    private void LoadContent()
    {
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        btn_get = MMUIHelper.FindDeepChild(gameObject, "btn_get").gameObject;
        label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
        btn_finish = MMUIHelper.FindDeepChild(gameObject, "btn_finish").gameObject;
        rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject, "rewardPanel");
        label_discount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_discount");
        label_leftTime = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_leftTime");
    }

    void Awake()
    {
        LoadContent();
        UIEventListener.Get(btn_get).onClick = GetReward;
    }

    public void SetThisActivity(PriviGiftDetailInfo pgDetail)
    {
        this.pgDetailInfo = pgDetail;
        RefreshUI();
    }

    public void RefreshUI()
    {
        label_name.text = pgDetailInfo.DetailDes;
        label_discount.text = pgDetailInfo.Discount;
        // The remaining count is AvailableTimes minus ReceiveTimes, so 3 available with 1 received
        // shows 2.
        label_leftTime.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_37",(pgDetailInfo.AvailableTimes - pgDetailInfo.ReceiveTimes).ToString());
        rewardPanel.SetCurrentReward(pgDetailInfo.RewardList);
        label_price.text = pgDetailInfo.Price.ToString();
        // NOT_COMPLETE shows btn_finish in place of btn_get; every other status shows btn_get.
        if (pgDetailInfo.Status == ActivityDetailStatus.NOT_COMPLETE)
        {
            btn_finish.gameObject.SetActive(true);
            btn_get.SetActive(false);
        }
        else
        {
            btn_get.SetActive(true);
            btn_finish.SetActive(false);
        }
    }

    public void GetReward(GameObject btn)
    {
        // Month and ultra card gifts need the matching card. Other types compare the player's
        // UserPrivilege with PriviType, and a lower level fails. Each failure opens a dialog whose
        // confirm button opens a purchase window, and the method stops there.
        switch (pgDetailInfo.PriviType)
        {
            case ActivityPrivilegeType.MONTH_CARD:
                if (!Singleton<MonthCardManager>.Instance.IsMonthCardUser)
                {
                    Action confirmCallback = () =>
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow("MonthCardPopup");
                    };
                    MessageHelper.ShowNormalMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_2"), confirmCallback, false);
                    return;
                }
                break;
            case ActivityPrivilegeType.ULTRA_CARD:
                if (!Singleton<MonthCardManager>.Instance.IsUltraCardUser)
                {
                    Action confirmCallback = () =>
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow("MonthCardPopup");
                    };
                    MessageHelper.ShowNormalMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_3"), confirmCallback, false);
                    return;
                }
                break;
            default:
                if (Singleton<PrivilegeManager>.Instance.UserPrivilege < pgDetailInfo.PriviType)
                {
                    Action confirmCallback = () =>
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow("EDPurchasePopup");
                    };
                    MessageHelper.ShowNormalMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_4"), confirmCallback, false);
                    return;
                }
                break;
        }
        // Reached only after the privilege check passes. An incomplete gift or too few diamonds
        // ends with a short message; otherwise the request goes to EDActivityManager.
        if (pgDetailInfo.Status == ActivityDetailStatus.NOT_COMPLETE)
        {
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_13"));
            return;
        }
        if (User.Me.CurHero.Diamond < pgDetailInfo.Price)
        {
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_14"));
            return;
        }
        Singleton<EDActivityManager>.Instance.TryGetPrivilegeGiftReward(pgDetailInfo);
    }

    /// <summary>
    /// Wraps a gift detail for use as a LoopScrollView item.
    /// </summary>
    public class TimeLimitedItemData : LoopItemData
    {
        public PriviGiftDetailInfo thisActivity;
        public TimeLimitedItemData(PriviGiftDetailInfo activity)
        {
            this.thisActivity = activity;
        }
    }
}

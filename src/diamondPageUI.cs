/*
 * Shows the player's total paid amount and the number of diamonds it converts to, with a button
 * that replaces the activity popup with the purchase popup. Awake finds the labels and the button,
 * wires the click and sets the help title. SetActivityInfo then wires the help button and writes
 * the activity period, and RefreshUI reads the total from SDKPayMentManager.
 */
using System;
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class diamondPageUI : FensaVel.UI.BaseSecondPage
{
    private UILabel label_rmb;
    /// <summary>
    /// 钻石获得
    /// </summary>
    private UILabel label_diamond;

    /// <summary>
    /// 去购买按钮
    /// </summary>
    private GameObject btn_go;

    void Awake() {
        LoadContent();
        UIEventListener.Get(btn_go).onClick = GoPurchase;
        ActivityTips = IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_462");
    }

    void LoadContent() {

        label_rmb = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rmb");
        label_diamond = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_diamond");
        label_timecount = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_time");
        btn_go = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
    }

    public override void SetActivityInfo(IxdeZo.Data.ActivityInfo activity)
    {
        // A null activity returns early, leaving the help button unwired and the time label
        // unchanged.
        if(activity == null)
        {
            return;
        }
        btn_help = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_help").gameObject;
        UIEventListener.Get(btn_help).onClick = delegate (GameObject go) {
            MessageHelper.ShowNormalText(ActivityTips, IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_463"));
        };

        // Any begin date on or before the year 1000 counts as unset and shows the LOCAL_TEXT_CS_12
        // text instead of a period.
        if (activity.BeginDate <= new DateTime(1000, 1, 1))
        {
            label_timecount.text = IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_12");
        }
        else
            label_timecount.text = IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_13", activity.BeginDate.ToString("MM月dd日HH點"),
                activity.EndDate.AddDays(-1).ToString("MM月dd日HH點"));
    }

    public override void RefreshUI()
    {
        label_rmb.text = "¥" + Singleton<IxdeZo.Data.SDKPayMentManager>.Instance.AccountTotalMoney.ToString();
        // Diamonds are shown as the total times 13; a total of 30 displays 390.
        label_diamond.text = (Singleton<IxdeZo.Data.SDKPayMentManager>.Instance.AccountTotalMoney * 13f).ToString();
    }

    private void GoPurchase(GameObject btn) {
        Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("EDPurchasePopup");
        Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow("EDActivityPopup");
    }
}

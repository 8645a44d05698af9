/*
 * Shows the ActivityModel.成长基金 activity with a price label, a purchase button and a sorted list of
 * the activity's detail entries. Once IsFundPurchase is true, the button is swapped for a
 * purchased label. The button only calls EDActivityManager.PurchaseDevelopFund. The page redraws
 * when a "PurchaseDevelopFund", "GetActivityReward" or "LevelUp" message reaches its "Data"
 * listener, provided the page is active and the EDActivityPopup window is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using FensaVel;
using IxdeZo.UI;
using IxdeZo;
using XLua;

using System;
[LuaCallCSharp]
public class DevelopFundPageUI : BaseSecondPage 
{
    UITexture announcement;
    LoopScrollView contentPanel;
    GameObject btn_purchase;
    GameObject label_finishPurchase;

    UILabel label_price;

    public void Register(string type)
    {
        Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
    }

    public void Obsolete()
    {
    }

    public void EventHandler(string key, Hashtable hash)
    {
        switch (key)
        {
            case "GetActivityReward":
            case "PurchaseDevelopFund":
            case "LevelUp":
                // Both checks must hold: an active page whose EDActivityPopup window is closed
                // does not redraw.
                if (gameObject.activeSelf && Singleton<MMUIManager>.Instance.IsWindowOpen("EDActivityPopup"))
                {
                    RefreshUI();
                }
                break;
        }
    }

    #region 事件
    void LoadContent()
    {
        announcement = MMUIHelper.FindDeepChild<UITexture>(gameObject, "announcement");
        contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");

        // btn_purchase and label_finishPurchase are kept as GameObjects because RefreshUI only
        // toggles whether they are shown.
        btn_purchase = (MMUIHelper.FindDeepChild(gameObject, "btn_purchase")).gameObject;
        label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
        label_finishPurchase = (MMUIHelper.FindDeepChild(gameObject, "label_finishPurchase")).gameObject;
    }
    public void Awake()
    {
        LoadContent();
        Register("Data");

        // The click handler does not refresh the page. The new state appears once the matching
        // "PurchaseDevelopFund" message reaches EventHandler.
        UIEventListener.Get(btn_purchase).onClick = delegate(GameObject go)
       {
           Singleton<EDActivityManager>.Instance.PurchaseDevelopFund();
       };

        ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_461");

    }

    void OnDestroy()
    {
        // Uses the same handler and channel as Register in Awake, so this page's listener is
        // removed.
        Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
    }
    #endregion

    public override void RefreshUI()
    {
        // Both flags come from the same boolean, so exactly one of the two is visible: not
        // purchased shows the button, purchased shows the label.
        btn_purchase.SetActive(Singleton<EDActivityManager>.Instance.IsFundPurchase ? false : true);
        label_finishPurchase.SetActive(Singleton<EDActivityManager>.Instance.IsFundPurchase ? true : false);
        // The price is read from the manager on every refresh, not cached on the page.
        label_price.text = Singleton<EDActivityManager>.Instance.FundPrice.ToString();
        RefreshActivity();
    }

    public void RefreshActivity()
    {
        List<LoopItemData> dataList = new List<LoopItemData>();
        List<ActivityDetailInfo> infoList = new List<ActivityDetailInfo>();
        ActivityInfo info = Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.成长基金);
        foreach (ActivityDetailInfo detaiInfo in info.DetailDic.Values)
        {
            infoList.Add(detaiInfo);
        }
        // Entries are sorted with ActivityDetailComparer after being copied out of the dictionary,
        // so the display order does not depend on DetailDic.
        infoList.Sort(new ActivityDetailComparer<ActivityDetailInfo>());
        for (int i = 0; i < infoList.Count; i++)
        {
            SingleActivityItemUI.ActivityItemData itemInfo = new SingleActivityItemUI.ActivityItemData(infoList[i]);
            dataList.Add(itemInfo);
        }
        contentPanel.CommonInitOrReset(dataList, OnInitFriendslData);
    }

    void OnInitFriendslData(LoopItemObject activity, LoopItemData itemData)
    {
        SingleActivityItemUI.ActivityItemData data = itemData as SingleActivityItemUI.ActivityItemData;
        SingleActivityItemUI activityService = activity.widget.GetComponent<SingleActivityItemUI>();
        activityService.SetThisActivity(data.thisActivityDetail);
    }
}

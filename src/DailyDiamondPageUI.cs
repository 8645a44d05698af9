/*
 * Lists the sorted detail entries of the ActivityModel.每日充值 activity in a loop scroll view. The
 * page listens on the "Data" channel from Awake until OnDestroy. It redraws after reward claims
 * and after diamond, month-card or ultra-card purchases, but only while its own GameObject is
 * active. Each entry is wrapped as ActivityItemData and drawn by a SingleActivityItemUI that the
 * scroll view calls back for.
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
public class DailyDiamondPageUI : BaseSecondPage 
{
    UITexture announcement;
    LoopScrollView contentPanel;

    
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
            // Reward claims and the three purchase kinds all lead to the same full list rebuild.
            case "GetActivityReward":  
            case "purchaseDiamond":     
            case "purchaseMonthCard":
            case "purchaseUltraCard":
                if (gameObject.activeSelf)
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
    }
    public void Awake()
    {
        LoadContent();
        // LoadContent runs first, so contentPanel exists before any message can trigger
        // RefreshActivity.
        Register("Data");

        ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_460");
    }

    void OnDestroy()
    {
        // Removes exactly the listener that Awake added, with the same handler and the same "Data"
        // channel.
        Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
    }
    #endregion

    public override void RefreshUI()
    {
        RefreshActivity();
    }

    public void RefreshActivity()
    {
        List<LoopItemData> dataList = new List<LoopItemData>();
        List<ActivityDetailInfo> infoList = new List<ActivityDetailInfo>();
        ActivityInfo info = Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.每日充值);
        // The DetailDic values are gathered into a list so they can be sorted; dictionary
        // enumeration has no set order.
        foreach (ActivityDetailInfo detaiInfo in info.DetailDic.Values)
        {
            infoList.Add(detaiInfo);
        }
        infoList.Sort(new ActivityDetailComparer<ActivityDetailInfo>());
        for (int i = 0; i < infoList.Count; i++)
        {
            SingleActivityItemUI.ActivityItemData itemInfo = new SingleActivityItemUI.ActivityItemData(infoList[i]);
            dataList.Add(itemInfo);
        }
        // CommonInitOrReset receives the full list and calls OnInitFriendslData once per item
        // widget.
        contentPanel.CommonInitOrReset(dataList, OnInitFriendslData);
    }

    void OnInitFriendslData(LoopItemObject activity, LoopItemData itemData)
    {
        SingleActivityItemUI.ActivityItemData data = itemData as SingleActivityItemUI.ActivityItemData;
        SingleActivityItemUI activityService = activity.widget.GetComponent<SingleActivityItemUI>();
        activityService.SetThisActivity(data.thisActivityDetail);
    }
}

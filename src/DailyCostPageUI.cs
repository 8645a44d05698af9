/*
 * Lists the detail entries of the ActivityModel.每日消费 activity in a loop scroll view. The list is
 * redrawn when a "Diamond" or "GetActivityReward" message reaches the "Data" channel. Awake caches
 * the widgets, subscribes to the channel and sets the tip text, and OnDestroy unsubscribes with
 * the same handler and channel. RefreshUI copies the activity's entries, sorts them and gives each
 * one to a SingleActivityItemUI in the scroll view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using FensaVel;
using IxdeZo.UI;
using XLua;

using System;
[LuaCallCSharp]
public class DailyCostPageUI : BaseSecondPage 
{
    UITexture announcement;
    LoopScrollView contentPanel;

    /// <summary>
    /// Listens on a MessageManager channel. Awake registers on "Data" and OnDestroy removes the
    /// listener.
    /// </summary>
    public void Register(string type)
    {
        Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
    }

    public void Obsolete()
    {
    }

    public void EventHandler(string key, Hashtable hash)
    {
        // Only these two keys cause a redraw. activeSelf checks the page's own flag, so a page
        // that has been switched off does no work.
        switch (key)
        {
            case "Diamond":
            case "GetActivityReward":  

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
        // Subscribes after LoadContent, so a message that arrives later finds contentPanel already
        // set.
        Register("Data");

        ActivityTips = "1.活动期间每天消费即可获得丰厚奖励。\r\n2.本活动每天重置。";
    }

    void OnDestroy()
    {
        // Must use the same handler and channel as Register, or the singleton keeps a listener
        // that points at this destroyed page.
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
        // The DetailDic values are copied into a list because a dictionary has no defined order.
        // ActivityDetailComparer then fixes the display order.
        foreach (ActivityDetailInfo info in Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.每日消费).DetailDic.Values)
        {
            infoList.Add(info);
        }
        infoList.Sort(new ActivityDetailComparer<ActivityDetailInfo>());
        for (int i = 0; i < infoList.Count;i++)
        {
            SingleActivityItemUI.ActivityItemData info = new SingleActivityItemUI.ActivityItemData(infoList[i]);
            dataList.Add(info);
        }
        // The scroll view calls OnInitFriendslData for each item widget it fills.
        contentPanel.CommonInitOrReset(dataList, OnInitFriendslData);
    }

    void OnInitFriendslData(LoopItemObject activity, LoopItemData itemData)
    {
        SingleActivityItemUI.ActivityItemData data = itemData as SingleActivityItemUI.ActivityItemData;
        SingleActivityItemUI activityService = activity.widget.GetComponent<SingleActivityItemUI>();
        // Hands the wrapped ActivityDetailInfo to the SingleActivityItemUI on that widget.
        activityService.SetThisActivity(data.thisActivityDetail);
    }
}

/*
 * Lists the tiers of the ActivityModel.累计登陆 activity as SingleActivityItemUI rows in a looping
 * scroll view. Awake caches the widgets, subscribes EventHandler under "Data" and loads the tips
 * text, and OnDestroy detaches it with the same key. RefreshUI rebuilds the list from scratch. It
 * copies the details, sorts them with ActivityDetailComparer, wraps each in ActivityItemData and
 * resets the scroll view, whose callback binds each reused row to its detail.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.UI;
using IxdeZo.Data;
using System.Collections;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class TotalLoginPageUI : BaseSecondPage
{
    private UITexture announcement;
    private LoopScrollView contentPanel;

    public void Register(string type)
    {
        Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
    }

    public void Obsolete()
    {

    }

    public void EventHandler(string key, Hashtable hash)
    {
        // Only reward-claim messages redraw this page, and only while it is active and the
        // EDActivityPopup window is open.
        if (key == "GetActivityReward")
        {
            if (gameObject.activeSelf && Singleton<MMUIManager>.Instance.IsWindowOpen("EDActivityPopup"))
            {
                RefreshUI();
            }
        }
    }


    private void LoadContent()
    {
        announcement = MMUIHelper.FindDeepChild<UITexture>(gameObject, "announcement");
        contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");
    }

    public void Awake()
    {
        LoadContent();
        Register("Data");
        ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_478");
    }

    private void OnDestroy()
    {
        Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
    }

    //刷新界面
    public override void RefreshUI()
    {
        RefreshActivity();
    }

    public void RefreshActivity()
    {
        List<LoopItemData> listData = new List<LoopItemData>();
        List<ActivityDetailInfo> activityList = new List<ActivityDetailInfo>();
        //重新获取数据列表
        ActivityInfo theActivity = Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.累计登陆);
        // The dictionary values are copied into a list, because their order is not defined and the
        // rows must be sorted before display.
        foreach (ActivityDetailInfo detail in theActivity.DetailDic.Values)
        {
            activityList.Add(detail);
        }
        activityList.Sort(new ActivityDetailComparer<ActivityDetailInfo>());
        for (int i = 0; i < activityList.Count; i++)
        {
            SingleActivityItemUI.ActivityItemData val = new SingleActivityItemUI.ActivityItemData(activityList[i]);
            listData.Add(val);
        }

        contentPanel.CommonInitOrReset(listData, OnInitFriendslData);
    }

    private void OnInitFriendslData(LoopItemObject activity, LoopItemData itemData)
    {
        SingleActivityItemUI.ActivityItemData data = itemData as SingleActivityItemUI.ActivityItemData;
        SingleActivityItemUI loopDataHandle = activity.widget.GetComponent<SingleActivityItemUI>();
        // Binding replaces whatever detail the reused widget showed before.
        loopDataHandle.SetThisActivity(data.thisActivityDetail);
    }

}

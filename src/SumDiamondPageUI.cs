/*
 * Lists the tiers of the ActivityModel.累计充值 activity as SingleActivityItemUI rows in a looping
 * scroll view. Awake caches the widgets, subscribes EventHandler under "Data" and loads the tips
 * text, and OnDestroy removes that subscription. Each refresh rebuilds the full list. Details are
 * copied out of DetailDic, sorted with ActivityDetailComparer, wrapped in ActivityItemData and
 * handed to the scroll view, whose callback binds each reused row.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.UI;
using IxdeZo.Data;
using System.Collections;

public class SumDiamondPageUI : BaseSecondPage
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
        // Reward claims and the three purchase messages redraw the list, but only while this page
        // is active and EDActivityPopup is open.
        if (key == "GetActivityReward" || key == "purchaseDiamond" || key == "purchaseMonthCard" || key == "purchaseUltraCard")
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
        ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_479");
    }

    void OnDestroy()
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
        ActivityInfo theActivity = Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.累计充值);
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

        // The row prefab is loaded from the "Activity\\singleActivityItem" resource before each
        // reset. The rows must carry the SingleActivityItemUI component that the callback fetches.
        contentPanel.itemPrefab = ResourcesGetHelper.GetResource("Activity\\singleActivityItem");
        //重新初始化无限滚动
        contentPanel.CommonInitOrReset(listData, OnInitFriendslData);
    }

    private void OnInitFriendslData(LoopItemObject activity, LoopItemData itemData)
    {
        SingleActivityItemUI.ActivityItemData data = itemData as SingleActivityItemUI.ActivityItemData;
        SingleActivityItemUI loopDataHandle = activity.widget.GetComponent<SingleActivityItemUI>();
        // Rows are reused, so binding replaces whatever detail the widget showed before.
        loopDataHandle.SetThisActivity(data.thisActivityDetail);
    }

}

/*
 * Lists every detail of one activity, picked by the serialized _activityModel, as
 * SingleActivityItemUI rows in a LoopScrollView. RefreshUI copies the activity's details from
 * EDActivityManager into a list and sorts them with ActivityDetailComparer. It then wraps each
 * detail and hands the rows to contentPanel, along with an init callback that binds each widget to
 * its detail.
 */
using System;
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;
using UnityEngine;

public class OneDiamondPageUI : BaseSecondPage
{
    /// <summary>
    /// Set in the Inspector; it selects which activity EDActivityManager returns for this page.
    /// </summary>
    [SerializeField]
    private ActivityModel _activityModel;

    private UITexture announcement;

    private LoopScrollView contentPanel;

    private void LoadContent()
    {
        this.announcement = MMUIHelper.FindDeepChild<UITexture>(this.gameObject, "announcement");
        this.contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "contentPanel");
        this.label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
    }

    public void Awake()
    {
        this.LoadContent();
        this.ActivityTips = "1.活動期間，單筆储值達到指定要求即可獲得對應的獎勵。\r\n2.本活動為重複類活動，可以反覆完成獲取獎勵。";
    }

    public override void RefreshUI()
    {
        this.RefreshActivity();
    }

    public void RefreshActivity()
    {
        List<LoopItemData> iteminfos = new List<LoopItemData>();
        List<ActivityDetailInfo> Details = new List<ActivityDetailInfo>();
        // The dictionary values are copied into a list so they can be sorted, since the dictionary
        // gives them no defined order.
        foreach (ActivityDetailInfo Detail in Singleton<EDActivityManager>.Instance.GetActivity(this._activityModel).DetailDic.Values)
        {
            Details.Add(Detail);
        }

        Details.Sort(new ActivityDetailComparer<ActivityDetailInfo>());
        for (int i = 0; i < Details.Count; i++)
        {
            SingleActivityItemUI.ActivityItemData OneDiamondData = new SingleActivityItemUI.ActivityItemData(Details[i]);
            iteminfos.Add(OneDiamondData);
        }
        contentPanel.CommonInitOrReset(iteminfos, new LoopScrollView.ItemInitDelegate(this.OnInitOneDiamondData));
    }

    private void OnInitOneDiamondData(LoopItemObject activity, LoopItemData itemData)
    {
        SingleActivityItemUI.ActivityItemData activityData = (itemData as SingleActivityItemUI.ActivityItemData) as SingleActivityItemUI.ActivityItemData;
        SingleActivityItemUI oneDiamondItem = activity.widget.GetComponent<SingleActivityItemUI>();
        // Binds the row's SingleActivityItemUI to the detail carried by the wrapper built in
        // RefreshActivity.
        oneDiamondItem.SetThisActivity(activityData.thisActivityDetail);
    }
}

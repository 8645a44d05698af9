/*
 * Builds the power-ranking activity page from three parts: milestone chests with a progress bar, a
 * reward table sized to its row count, and a ranking list. RefreshUI hides the ranking, requests
 * it from the rank manager and redraws chests and rewards at once. The ranking is shown and filled
 * only when a "getActivityPowerRank" message reaches EventHandler. A "FinalAttriChange" message
 * redraws the chests. Both messages are ignored unless this page is active and the
 * "EDActivityPopup" window is open. The listener on "Data" lives from Awake to OnDestroy.
 */
using FensaVel.UI;
using UnityEngine;
using System.Collections.Generic;
using IxdeZo;
using IxdeZo.Data;
using System.Collections;
using XLua;

[LuaCallCSharp]
public class ActivityPowerRankPageUI : BaseSecondPage
{
    private UISprite rewardBg;
    private UISprite rankBg;
    private LoopScrollView rewardScrollView;
    private LoopScrollView rankScrollView;
    private GameObject myRankBg;
    private GameObject btn_grow;
    private UILabel label_rank;
    private UISprite fullFillSprite;

    /// <summary>
    /// Set in the inspector; each chest's Id must be a key of the activity's DetailDic, or
    /// RefreshChest throws.
    /// </summary>
    [SerializeField]
    private ActivityChestHelper[] chests;

    private List<GameObject> RankRewardList = new List<GameObject>();

    public void Register(string type)
    {
        MessageManager.Instance.AddListener(EventHandler, type);
    }

    public void EventHandler(string key, Hashtable hash)
    {
        if (gameObject.activeSelf && key == "getActivityPowerRank")
        {
            if (MMUIManager.Instance.IsWindowOpen("EDActivityPopup"))
            {
                // Re-shows the list that RefreshUI hid before requesting fresh rank data.
                rankScrollView.gameObject.SetActive(true);
                RefreshRank();
            }
        }
        if (gameObject.activeSelf && key == "FinalAttriChange")
        {
            if (MMUIManager.Instance.IsWindowOpen("EDActivityPopup"))
            {
                RefreshChest();
            }
        }
    }

    public override void RefreshUI()
    {
        rankScrollView.gameObject.SetActive(false);
        // Only sends the request; the list is filled later by EventHandler when the
        // "getActivityPowerRank" message arrives.
        EDTotalRankManager.Instance.GetActivityPowerRank();
        RefreshChest();
        RefreshRankReward();
    }

    void Awake()
    {
        LoadContent();

        // The listener is added in Awake and removed in OnDestroy; each handler checks
        // activeSelf.
        Register("Data");

        UIEventListener.Get(btn_grow).onClick = (GameObject go) =>
        {
            MMUIManager.Instance.OpenWindow("StrengthenPopup");
        };

        ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_457");
    }

    void OnDestroy()
    {
        MessageManager.Instance.RemoveListener(EventHandler, "Data");
    }

    public void LoadContent()
    {
        rewardBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "rewardBg");
        rankBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "rankBg");
        rewardScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "rewardScrollView");
        rankScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "rankScrollView");
        // myRankBg must be found first, because label_rank and btn_grow are searched only under
        // it.
        myRankBg = MMUIHelper.FindDeepChild(gameObject, "myRankBg").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_rank");
        btn_grow = MMUIHelper.FindDeepChild(myRankBg, "btn_grow").gameObject;
        fullFillSprite = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fullFillSprite");

        // label_timecount and ActivityTips are members inherited from BaseSecondPage.
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");
    }

    public void RefreshChest()
    {
        ActivityInfo activityInfo = EDActivityManager.Instance.GetActivity(ActivityModel.战力排行);

        foreach (ActivityChestHelper chestDetail in chests)
        {
            chestDetail.SetChestInfo(activityInfo.DetailDic[chestDetail.Id]);
        }

        int count = 0;
        // count ends as the highest DetailId reached, claimed or not.
        foreach (ActivityDetailInfo info in activityInfo.DetailDic.Values)
        {
            // Claimed and claimable milestones both count, so the bar shows progress even before
            // rewards are collected.
            if (info.Status != ActivityDetailStatus.NOT_COMPLETE && info.DetailId > count)
            {
                count = info.DetailId;
            }
        }
        
        // Each milestone id adds a fifth of the bar: highest id 3 gives 0.6, and an id of 5 or
        // more caps at 1.
        float fillAmount = 0.2f * count;
        fullFillSprite.fillAmount = fillAmount > 1 ? 1 : fillAmount;
        if (count < 1)
        {
            // With nothing reached the bar keeps a 5% sliver rather than looking empty.
            fullFillSprite.fillAmount = 0.05f;
        }
    }


    public void RefreshRankReward()
    {
        List<LoopItemData> list = new List<LoopItemData>();
        List<RankRewardInfo> rList = new List<RankRewardInfo>();
        rList = EDTotalRankManager.Instance.PowerRankRewardInfo;
        // A 37-unit header plus 47 per row, capped at 419: 5 rows give 272, while 8 rows would
        // give 413 and 9 rows would give 460, which is cut to 419.
        rewardBg.height = 37 + rList.Count * 47 >= 419 ? 419 : 37 + rList.Count * 47;
        for (int i = 0; i < rList.Count; i++)
        {
            list.Add(new ActivityRankRewardItemUI.RankLoopData(rList[i]));
        }
        // The loop view calls OnInitRankRewardData to bind each data entry to a pooled row widget.
        rewardScrollView.CommonInitOrReset(list, OnInitRankRewardData);
    }

    private void OnInitRankRewardData(LoopItemObject heroData, LoopItemData itemData)
    {
        var data = itemData as ActivityRankRewardItemUI.RankLoopData;
        ActivityRankRewardItemUI heroLI = heroData.widget.GetComponent<ActivityRankRewardItemUI>();
        heroLI.SetRankReward(data.TheRankReward);
    }

    public void RefreshRank()
    {
        List<LoopItemData> list = new List<LoopItemData>();
        List<ActivityPowerInfo> rList = new List<ActivityPowerInfo>();
        rList = EDTotalRankManager.Instance.ActivityPowerRank;

        // The player's own rank is wrapped in NGUI colour tags so it renders green inside the
        // localized sentence.
        label_rank.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_5", "[6DF144FF]" + User.Me.CurHero.PowerRank.ToString() + "[-]");

        // The ranking panel always takes the full height, unlike the reward table.
        rankBg.height = 419;
        for (int i = 0; i < rList.Count; i++)
        {
            list.Add(new ActivityRankItemUI.RankLoopData(rList[i]));
        }
        rankScrollView.CommonInitOrReset(list, OnInitRankData);
    }
    /// <summary>
    /// Every entry comes from RefreshRank, so the cast to ActivityRankItemUI.RankLoopData matches
    /// each row it binds.
    /// </summary>
    private void OnInitRankData(LoopItemObject heroData, LoopItemData itemData)
    {
        var data = itemData as ActivityRankItemUI.RankLoopData;
        ActivityRankItemUI heroLI = heroData.widget.GetComponent<ActivityRankItemUI>();
        heroLI.SetPvpInfo(data.TheRankReward);
    }
}

/*
 * Builds the PvP damage ranking page from a reward table and a ranking list; unlike the power
 * page, it has no chests. RefreshUI hides the ranking, asks the rank manager for fresh data and
 * redraws the reward table at once. The ranking is shown and filled only when a "getPvpDamageRank"
 * message reaches EventHandler while this page is active and the "EDActivityPopup" window is open.
 * The message listener on "Data" is registered in Awake and removed in OnDestroy.
 */
using FensaVel.UI;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using IxdeZo;
using IxdeZo.Data;
using XLua;

[LuaCallCSharp]
public class ActivityPvpDamageRankPageUI : BaseSecondPage
{
    private UISprite rewardBg;
    private UISprite rankBg;
    private LoopScrollView rewardScrollView;
    private LoopScrollView rankScrollView;
    private GameObject myRankBg;
    private GameObject btn_grow;
    private UILabel label_rank;

    public void Register(string type)
    {
        MessageManager.Instance.AddListener(EventHandler, type);
    }

    public void Obsolete()
    {

    }

    public void EventHandler(string key, Hashtable hash)
    {
        // Messages with other keys on the same "Data" channel fall through without effect.
        if (gameObject.activeSelf && key == "getPvpDamageRank")
        {
            if (MMUIManager.Instance.IsWindowOpen("EDActivityPopup"))
            {
                // Re-shows the list that RefreshUI hid before requesting data.
                rankScrollView.gameObject.SetActive(true);
                RefreshRank();
            }
        }
    }

    public override void RefreshUI()
    {
        rankScrollView.gameObject.SetActive(false);
        // Only requests the ranking; RefreshRank runs later from EventHandler.
        EDTotalRankManager.Instance.GetPvpDamageRank();
        RefreshRankReward();
    }
    void Awake()
    {
        LoadContent();
        // The listener is added in Awake and removed in OnDestroy; the handler checks
        // activeSelf.
        Register("Data");

        UIEventListener.Get(btn_grow).onClick = (GameObject go) =>
        {
            MMUIManager.Instance.OpenWindow("StrengthenPopup");
        };

        ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_458");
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
        // label_rank and btn_grow are looked up under myRankBg, so it has to be found first.
        myRankBg = MMUIHelper.FindDeepChild(gameObject, "myRankBg").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_rank");
        btn_grow = MMUIHelper.FindDeepChild(myRankBg, "btn_grow").gameObject;
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");
    }
    public void RefreshRankReward()
    {
        List<LoopItemData> list = new List<LoopItemData>();
        List<RankRewardInfo> rList = new List<RankRewardInfo>();
        rList = EDTotalRankManager.Instance.PvpDamageRewardInfo;
        // Header of 37 plus 47 per row, capped at 578: 11 rows give 554, and 12 rows would give
        // 601, which is cut to 578.
        rewardBg.height = 37 + rList.Count * 47 >= 578 ? 578 : 37 + rList.Count * 47;
        for (int i = 0; i < rList.Count; i++)
        {
            list.Add(new ActivityRankRewardItemUI.RankLoopData(rList[i]));
        }
        // OnInitRankRewardData is called by the loop view for each visible row to bind its data.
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
        List<PvpDamageAccountInfo> rList = new List<PvpDamageAccountInfo>();
        rList = EDTotalRankManager.Instance.PvpDamageRank;

        // The player's own damage rank is coloured green with NGUI colour tags before it goes into
        // the localized sentence.
        label_rank.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_5", "[6DF144FF]" + User.Me.CurHero.PvpDamageRank.ToString() + "[-]");

        // The ranking panel is always at the full 578 height.
        rankBg.height = 578;
        for (int i = 0; i < rList.Count; i++)
        {
            list.Add(new PvpDamageRankItemUI.RankLoopData(rList[i]));
        }
        rankScrollView.CommonInitOrReset(list, OnInitRankData);
    }

    /// <summary>
    /// The cast to PvpDamageRankItemUI.RankLoopData holds because RefreshRank builds every entry of
    /// this list.
    /// </summary>
    private void OnInitRankData(LoopItemObject heroData, LoopItemData itemData)
    {
        var data = itemData as PvpDamageRankItemUI.RankLoopData;
        PvpDamageRankItemUI heroLI = heroData.widget.GetComponent<PvpDamageRankItemUI>();
        heroLI.SetPvpInfo(data.TheRankReward);
    }
}

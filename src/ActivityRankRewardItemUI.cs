/*
 * Fills one row of a rank reward table. SetRankReward stores the reward record and redraws: it
 * stripes alternate rows by ID, shows the rank text and amount, and passes the reward to
 * ActivityRewardBg to choose its icon frame. A click on the icon opens the common reward tips.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

public class ActivityRankRewardItemUI : MonoBehaviour
{
    private UILabel label_describe;

    private UILabel label_num;

    private GameObject rewardBg;

    private RankRewardInfo RankReward;

    private void Awake()
    {
        LoadContent();
    }

    void LoadContent()
    {
        label_describe = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_describe");
        label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");

        rewardBg = MMUIHelper.FindDeepChild(gameObject, "rewardBg").gameObject;
    }

    public void SetRankReward(RankRewardInfo info)
    {
        RankReward = info;
        RefreshUI();
    }

    public void RefreshUI()
    {
        // Rows alternate by ID: odd IDs get the stripe sprite and even IDs none.
        if (RankReward.ID % 2 == 0)
        {
            GetComponent<UISprite>().spriteName = string.Empty;
        }
        else
        {
            GetComponent<UISprite>().spriteName = "4.6_ban_1_2";
        }
        label_describe.text = RankReward.Rank;

        // The amount is prefixed with "x", so a value of 500 reads "x500".
        label_num.text = "x" + RankReward.theReward.Value.ToString();

        rewardBg.GetComponent<ActivityRewardBg>().SetReward(RankReward.theReward);
        // Assignment replaces the previous handler. The lambda reads the RankReward field when
        // clicked, so a reused row shows tips for its current reward.
        UIEventListener.Get(rewardBg).onClick = (GameObject go) =>
        {
            RewardHelper.ShowCommonRewardTips(RankReward.theReward);
        };
    }

    void Start()
    {
        
    }

    void Update()
    {
    }

    /// <summary>
    /// Carries one reward record through the loop scroll view to the row that displays it.
    /// </summary>
    public class RankLoopData : LoopItemData
    {
        public RankRewardInfo TheRankReward;
        public RankLoopData(RankRewardInfo info)
        {
            TheRankReward = info;
        }
    }
}

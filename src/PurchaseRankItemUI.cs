// A row of the top-up and spending leaderboards: rank (a medal for the first three), name and amount.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

/// <summary>
/// Fills a row of the top-up or spending leaderboard from a BaseRankInfo. RankLoopData wraps that
/// info as a LoopItemData so a loop scroll view can hand it back to the row. Awake finds the labels
/// and the medal, so it must run before SetPvpInfo.
/// </summary>
public class PurchaseRankItemUI : MonoBehaviour
{
    public class RankLoopData : LoopItemData
    {
        public BaseRankInfo TheRankReward;

        public RankLoopData(BaseRankInfo info)
        {
            TheRankReward = info;
        }
    }

    private UILabel label_rank;
    private UILabel label_name;
    private UILabel label_value;
    private GameObject spri_reward;
    private BaseRankInfo thisRankInfo;

    private void Awake()
    {
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_value = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_value");
        spri_reward = MMUIHelper.FindDeepChild(gameObject, "spri_reward").gameObject;
    }

    public void SetPvpInfo(BaseRankInfo info)
    {
        thisRankInfo = info;
        // Odd ranks get the striped background and even ranks none: rank 1 uses "4.6_ban_1_2", and
        // rank 2 gets an empty sprite name.
        GetComponent<UISprite>().spriteName = info.Rank % 2 == 0 ? string.Empty : "4.6_ban_1_2";
        label_rank.text = info.Rank.ToString();
        label_name.text = info.Name;
        label_value.text = info.Value.ToString();
        // The medal sprite is picked by rank, e.g. rank 2 gives "5.5_2_2".
        spri_reward.SetActive(info.Rank <= 3);
        if (info.Rank <= 3)
        {
            spri_reward.GetComponent<UISprite>().spriteName = "5.5_2_" + info.Rank;
        }
    }
}

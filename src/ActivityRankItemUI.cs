/*
 * Fills one row of the power ranking list. Awake finds the rank label, name label and badge sprite
 * by child name. SetPvpInfo stores the ranking record and redraws the row: it alternates the row
 * background and shows a medal only for the top three ranks.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

public class ActivityRankItemUI : MonoBehaviour
{
    private UILabel label_rank;

    private UILabel label_name;

    private GameObject spri_reward;

    private ActivityPowerInfo ThisPvpInfo;

    private void Awake()
    {
        LoadContent();
    }

    void LoadContent()
    {
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        spri_reward = MMUIHelper.FindDeepChild(gameObject, "spri_reward").gameObject;
    }

    public void SetPvpInfo(ActivityPowerInfo info)
    {
        ThisPvpInfo = info;
        RefreshUI();
    }

    public void RefreshUI()
    {
        // Odd ranks get the stripe sprite and even ranks none, so rows alternate; rank 1 is
        // striped and rank 2 is plain.
        if (ThisPvpInfo.Rank % 2 == 0)
        {
            GetComponent<UISprite>().spriteName = string.Empty;
        }
        else
        {
            GetComponent<UISprite>().spriteName = "4.6_ban_1_2";
        }
        label_rank.text = ThisPvpInfo.Rank.ToString();
        label_name.text = ThisPvpInfo.Name;
        // Ranks 1 to 3 show a medal whose sprite name ends in the rank, so rank 2 uses "5.5_2_2";
        // any other rank hides it.
        if (ThisPvpInfo.Rank <= 3)
        {
            spri_reward.SetActive(true);
            spri_reward.GetComponent<UISprite>().spriteName = "5.5_2_" + ThisPvpInfo.Rank.ToString();
        }
        else
        {
            spri_reward.SetActive(false);
        }
    }

    /// <summary>
    /// Wraps one ranking record so the loop scroll view can carry it to the row widget that shows
    /// it.
    /// </summary>
    public class RankLoopData : LoopItemData
    {
        public ActivityPowerInfo TheRankReward;
        public RankLoopData(ActivityPowerInfo info)
        {
            TheRankReward = info;
        }
    }
}

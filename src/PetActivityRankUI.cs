/*
 * Shows one row of the pet activity ranking. SetPvpInfo stores a PetActivityRankInfo, and
 * RefreshUI copies its rank, name and score into the labels found in Awake.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using IxdeZo.UI;

public class PetActivityRankUI : MonoBehaviour
{
    #region private field
    private UILabel label_rank;

    private UILabel label_name;

    private GameObject spri_reward;

    private UILabel label_damage;
    #endregion

    #region private field
    private PetActivityRankInfo ThisPvpInfo;
    #endregion

    void Awake()
    {
        LoadContent();
    }

    private void LoadContent()
    {
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        spri_reward = MMUIHelper.FindDeepChild(gameObject, "spri_reward").gameObject;
        label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_damage");
    }

    public void SetPvpInfo(PetActivityRankInfo info)
    {
        ThisPvpInfo = info;
        RefreshUI();
    }

    public void RefreshUI() 
    {
        // Odd ranks get the "4.6_ban_1_2" background and even ranks get none, so the rows
        // alternate.
        if (ThisPvpInfo.Rank % 2 == 0)
        {
            GetComponent<UISprite>().spriteName = string.Empty;
        }
        else {
            GetComponent<UISprite>().spriteName = "4.6_ban_1_2";
        }
        label_rank.text = ThisPvpInfo.Rank.ToString();
        label_name.text = ThisPvpInfo.Name;
        label_damage.text = ThisPvpInfo.Score.ToString();
        // A negative score hides the score label.
        if (ThisPvpInfo.Score < 0)
        {
            this.label_damage.gameObject.SetActive(false);
        }
        else {
            this.label_damage.gameObject.SetActive(true);
        }
        // Ranks up to 3 show a medal sprite named from the rank, so rank 2 uses "5.5_2_2". Higher
        // ranks hide the medal.
        if (ThisPvpInfo.Rank <= 3)
        {
            spri_reward.SetActive(true);
            spri_reward.GetComponent<UISprite>().spriteName = "5.5_2_" + ThisPvpInfo.Rank.ToString();
        }
        else {
            spri_reward.SetActive(false);
        }
    }

    /// <summary>
    /// Wraps a rank entry so it can be given to a LoopScrollView list.
    /// </summary>
    public class RankLoopData : LoopItemData
    {
        public PetActivityRankInfo TheRankReward;

        public RankLoopData(PetActivityRankInfo info)
        {
            this.TheRankReward = info;
        }
    }
}

// A row of the PVP damage leaderboard: rank (a medal for the first three), name and damage.
using FensaVel.UI;
using IxdeZo;
using IxdeZo.Data;
using UnityEngine;

/// <summary>
/// Fills a row of the PVP damage leaderboard from a PvpDamageAccountInfo. RankLoopData wraps the
/// info as a LoopItemData for a loop scroll view. Awake finds the labels and the medal, so it must
/// run before SetPvpInfo.
/// </summary>
public class PvpDamageRankItemUI : MonoBehaviour
{
    public class RankLoopData : LoopItemData
    {
        public PvpDamageAccountInfo TheRankReward;

        public RankLoopData(PvpDamageAccountInfo info)
        {
            TheRankReward = info;
        }
    }

    private UILabel label_rank;
    private UILabel label_name;
    private UILabel label_damage;
    private GameObject spri_reward;

    private void Awake()
    {
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_damage");
        spri_reward = MMUIHelper.FindDeepChild(gameObject, "spri_reward").gameObject;
    }

    public void SetPvpInfo(PvpDamageAccountInfo info)
    {
        // Rows alternate: odd ranks take "4.6_ban_1_2" as their background, and even ranks get an
        // empty sprite name.
        GetComponent<UISprite>().spriteName = info.Rank % 2 == 0 ? string.Empty : "4.6_ban_1_2";
        label_rank.text = info.Rank.ToString();
        label_name.text = info.Name;
        // The damage number is passed as a string into the localized LOCAL_TEXT_CS_141 text.
        label_damage.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_141", info.Damage.ToString());
        // Any rank at or below 3 shows a medal named by rank, e.g. "5.5_2_3" for third place.
        // Higher ranks hide it.
        spri_reward.SetActive(info.Rank <= 3);
        if (info.Rank <= 3)
        {
            spri_reward.GetComponent<UISprite>().spriteName = "5.5_2_" + info.Rank;
        }
    }
}

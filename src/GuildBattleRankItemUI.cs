/*
 * Shows one row of a guild battle ranking. Awake looks up the row's child widgets by name.
 * SetThisGuild then writes the name, MMR, district and rank text from a GuildBattleRankInfo, and
 * calls RefreshUI to set the guild icon and choose how the rank is drawn. SetThisGuild has to run
 * after Awake, because the widget fields stay null until then. The nested GuildBattleRankInfoData
 * wraps one GuildBattleRankInfo as a LoopItemData entry.
 */
using UnityEngine;

using IxdeZo;
using IxdeZo.Data;
using FensaVel.UI;

public class GuildBattleRankItemUI : MonoBehaviour
{
    protected GameObject sprite_honour;
    UILabel label_rank;
    UILabel label_distinct;
    UISprite guildIcon;
    UILabel label_name;
    UILabel label_MMR;

    GuildBattleRankInfo thisGuild;


    protected void Awake()
    {
        LoadContent();
    }
    void LoadContent()
    {
        sprite_honour = MMUIHelper.FindDeepChild(gameObject, "sprite_honour").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        label_distinct = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_distinct");
        guildIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "guildIcon");
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_MMR = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_MMR");
    }

    public void SetThisGuild(GuildBattleRankInfo guild)
    {
        thisGuild = guild;
        label_name.text = thisGuild.GuildName;
        // An MMR of zero or below uses a separate text key that takes no number, so the value
        // itself is not shown.
        if (thisGuild.GuildMMR > 0)
        {
            label_MMR.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_52", thisGuild.GuildMMR);
        }
        else
        {
            label_MMR.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_53");
        }
        label_distinct.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_54", thisGuild.GuildDistrict);
        // A rank of zero or below is shown as a dash instead of the number.
        if (thisGuild.Rank > 0)
        {
            label_rank.text = thisGuild.Rank.ToString();
        }
        else
        {
            label_rank.text = "-";
        }

        RefreshUI();
    }

    void RefreshUI()
    {
        guildIcon.spriteName = "5.8_tb_" + thisGuild.GuildIcon.ToString();
        // Ranks 1 to 3 hide the text label and show the honour sprite, whose name ends in the
        // rank; rank 2, for example, gives "5.5_2_2". Any other rank, including 0 and below, keeps
        // the label.
        if (thisGuild.Rank <= 3 && thisGuild.Rank>0)
        {
            label_rank.gameObject.SetActive(false);
            sprite_honour.gameObject.SetActive(true);
            sprite_honour.GetComponent<UISprite>().spriteName = "5.5_2_" + thisGuild.Rank.ToString();
        }
        else
        {
            label_rank.gameObject.SetActive(true);
            sprite_honour.gameObject.SetActive(false);
        }
    }

    public class GuildBattleRankInfoData : LoopItemData
    {
        public GuildBattleRankInfo ThisGuildInfo;

        public GuildBattleRankInfoData(GuildBattleRankInfo guild)
        {
            ThisGuildInfo = guild;
        }
    }
    
}

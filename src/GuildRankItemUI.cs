/*
 * Shows one row of a guild power ranking. Awake finds the child widgets by name. SetThisGuild
 * writes the name, power, level, member count and rank from a GuildTotalPowerInfo, then calls
 * RefreshUI to set the icon and choose between the rank label and an honour sprite. The nested
 * GuildInfoData carries one GuildTotalPowerInfo as a LoopItemData entry.
 */
using UnityEngine;

using IxdeZo;
using IxdeZo.Data;
using FensaVel.UI;

public class GuildRankItemUI : MonoBehaviour
{
    protected GameObject sprite_honour;
    UILabel label_rank;
    UILabel label_guildMem;
    UISprite guildIcon;
    UILabel label_name;
    UILabel label_level; 
    UILabel label_power;
  
    GuildTotalPowerInfo thisGuild;


    protected void Awake()
    {
        LoadContent();
    }
    void LoadContent()
    {
        sprite_honour = MMUIHelper.FindDeepChild(gameObject, "sprite_honour").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        label_guildMem = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guildMem");
        guildIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "guildIcon");
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
        label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
    }

    public void SetThisGuild(GuildTotalPowerInfo guild)
    {
        thisGuild = guild;
        label_name.text = thisGuild.GuildName;
        // The full-width colon is joined to the power number before formatting, so the localized
        // template gets one string argument.
        label_power.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_70","："+ thisGuild.Power.ToString());
        label_level.text = "Lv" + thisGuild.GuildLevel.ToString();
        label_guildMem.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_236",thisGuild.GuildMember);
        // A rank of zero or below is written as its plain number, and RefreshUI keeps this label
        // visible for it.
        label_rank.text = thisGuild.Rank.ToString() ;

        RefreshUI();
    }

    void RefreshUI()
    {
        

        guildIcon.spriteName = "5.8_tb_" + thisGuild.GuildIcon.ToString();
        // Ranks 1 to 3 swap the label for the honour sprite named after the rank; rank 1, for
        // example, uses "5.5_2_1".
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

    public class GuildInfoData : LoopItemData
    {
        public GuildTotalPowerInfo ThisGuildInfo;

        public GuildInfoData(GuildTotalPowerInfo guild)
        {
            ThisGuildInfo = guild;
        }
    }
}

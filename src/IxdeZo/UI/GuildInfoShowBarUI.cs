// A guild in the join list: its badge, name, level, members, power needed and description, and the button to join it.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One row of the join list. Its join button sends the row's GuildID to
    /// GuildDataManager.JoinGuild.
    /// </summary>
    public class GuildInfoShowBarUI : MonoBehaviour
    {
        private GuildShowData thisGuild;
        private UISprite guildIcon;
        private UILabel label_name;
        private UILabel label_level;
        private UILabel label_member;
        private UILabel label_power;
        private UILabel label_des;
        private GameObject btn_join;

        private void Awake()
        {
            guildIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "guildIcon");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_member = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_member");
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            btn_join = MMUIHelper.FindDeepChild(gameObject, "btn_join").gameObject;
            // Reads thisGuild at click time, so the button sends the guild last set by
            // InitGuildInfoShowBar.
            UIEventListener.Get(btn_join).onClick = go => Singleton<GuildDataManager>.Instance.JoinGuild(thisGuild.GuildID);
        }

        public void InitGuildInfoShowBar(GuildShowData guild)
        {
            thisGuild = guild;
            // The badge sprite is the fixed prefix plus the icon id, the same rule
            // GuildMainWindowUI uses for its badge.
            guildIcon.spriteName = "5.8_tb_" + guild.GuildIconID;
            label_name.text = guild.GuildName;
            label_level.text = "Lv" + guild.GuildLevel;
            // 18 members of 30 read "18/30".
            label_member.text = guild.MemberNum + "/" + guild.MaxMemberNum;
            label_power.text = guild.NeedPower.ToString();
            label_des.text = guild.Description;
            // Only ReceiveNone hides the join button. Every other entry term shows it.
            btn_join.SetActive(guild.EntryTerms != TermsOfEntry.ReceiveNone);
        }
    }
}

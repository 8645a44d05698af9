/*
 * Shows one member row in the guild boss damage ranking: hero type, damage, name, role, head icon
 * and frame, VIP level and rank. Awake finds the children and RefreshUI fills them from a
 * GuildMemberInfo. Both methods are virtual so a subclass can extend the lookup or the display.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
using FensaVel;

namespace IxdeZo.UI
{
    public class GuildBossDamagePRankItem : MonoBehaviour
    {

        protected GameObject HeroName;
        protected UILabel label_heroType;
        protected UILabel label_damage;
        protected UISprite headIcon;
        protected UISprite headFrame;

        protected UISprite honorSprite;
        protected UILabel label_privilege;
        protected GameObject privilege;
        protected UILabel label_author;
        protected UILabel label_rank;

        /// <summary>
        /// Virtual so a subclass can add lookups. An override should still call LoadContent, or the
        /// fields stay null.
        /// </summary>
        protected virtual void Awake()
        {   
            LoadContent();
        }

        protected virtual void LoadContent()
        {
            HeroName = MMUIHelper.FindDeepChild(this.gameObject, "HeroName").gameObject;
            label_heroType =   MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_heroType");
            label_damage = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_damage");
            label_author = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_author");
            headIcon = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "headIcon");
            headFrame = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "headFrame");
            label_privilege = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_privilege");
            privilege = MMUIHelper.FindDeepChild(this.gameObject, "privilege").gameObject;
            honorSprite = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "sprite_honour");
            label_rank =MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_rank");
        }

        public virtual void RefreshUI(GuildMemberInfo info)
        {
            label_heroType.text = MMUIHelper.BuildString(HeroUIUtil.GetHeroTypeDes(info.HeroType, info.TotalLevel));
            label_damage.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_141", info.GuildBossDamage.ToString());
            HeroName.GetComponent<HeroNameUI>().RefreshName(info.UserHeroName, info.RebornLevel, info.CardType, info.CurLevel);

            // Roles other than these three leave the label's previous text in place.
            switch (info.MemberAuthor)
            {
                case GuildAuthor.Leader:
                    label_author.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_142");
                    break;
                case GuildAuthor.ViceLeader:
                    label_author.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_143");
                    break;
                case GuildAuthor.Member:
                    label_author.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_144");
                    break;
            }
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(info.HeroType);
            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(info.FrameID);
            // The VIP text is always written, but its container is shown only when Privilege is
            // above zero.
            label_privilege.text = ("VIP" + info.Privilege);

            privilege.SetActive(info.Privilege > 0);
            label_rank.gameObject.SetActive(false);
            honorSprite.gameObject.SetActive(true);
            // Ranks 1 to 3 show a medal sprite and hide the number. Any other rank hides the
            // sprite and prints the rank as text.
            if (info.damageRank == 1)
            {
                honorSprite.spriteName = "5.5_2_1";
            }
            else if (info.damageRank == 2)
            {
                honorSprite.spriteName = "5.5_2_2";
            }
            else if (info.damageRank == 3)
            {
                honorSprite.spriteName = "5.5_2_3";
            }
            else
            {
                label_rank.gameObject.SetActive(true);
                honorSprite.gameObject.SetActive(false);
                label_rank.text = info.damageRank.ToString();
            }

        }
    }

}

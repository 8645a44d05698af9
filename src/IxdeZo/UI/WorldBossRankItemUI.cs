/*
 * Fills one row of the world boss damage ranking. Awake caches child widgets by name through
 * LoadContent. RefreshUI then draws a ranked attender from a WorldAttenderInfo, and
 * RefreshMeNoRank draws the local player from manager singletons, with a text label where the rank
 * number would go. Both refresh methods write the same widgets, so a reused row can take either
 * call, and each needs LoadContent to have run first.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
	public class WorldBossRankItemUI:MonoBehaviour
	{

		/// <summary>
		/// Widget references filled in LoadContent by child name and written by both refresh
		/// methods.
		/// </summary>
		protected GameObject HeroName;
		protected UILabel label_damage;
		protected UISprite headIcon;
		protected UISprite headFrame;
		protected UISprite honorSprite;
		protected UILabel label_privilege;
		protected GameObject privilege;
		protected UILabel label_rank;
		protected UILabel label_power;
		protected UILabel label_guildName;


        protected virtual void Awake()
        {
            LoadContent();
        }

        /// <summary>
        /// Virtual so a derived row can look up extra children; an override should call this base
        /// so the shared fields are set.
        /// </summary>
        protected virtual void LoadContent()
        {
            HeroName = MMUIHelper.FindDeepChild(gameObject, "HeroName").gameObject;
            label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_damage");
            headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
            headFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headFrame");
            label_privilege = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_privilege");
            privilege = MMUIHelper.FindDeepChild(gameObject, "privilege").gameObject;
            honorSprite=MMUIHelper.FindDeepChild<UISprite>(gameObject, "sprite_honour");
            label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
            label_guildName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guildName");
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
        }

        /// <summary>
        /// Rank decides the marker. Ranks 1, 2 and 3 each get their own sprite on honorSprite. Any
        /// other value, including 0 or a negative number, hides the sprite and prints the number,
        /// so rank 7 shows the text "7".
        /// </summary>
        public virtual void RefreshUI(IxdeZo.Data.WorldAttenderInfo info)
        {
            label_damage.text=LocalizationHelper.FormatString("LOCAL_TEXT_CS_141", info.WorldBossDamage.ToString());
            HeroName.GetComponent<HeroNameUI>().RefreshName(info.UserHeroName,info.RebornLevel,info.CardType,(int)info.CurLevel);
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(info.HeroType);
            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(info.FrameID);
            label_privilege.text = "VIP" + info.Privilege.ToString();
            // The VIP badge shows only for a privilege above 0, though the label text is set
            // either way.
            privilege.SetActive(info.Privilege>0);
            label_power.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_70", ": " + info.FightPower.ToString());
            label_guildName.text = info.guildName;
            // Reset to the sprite-shown state first, because a reused row may still have the label
            // shown from an earlier rank above 3.
            label_rank.gameObject.SetActive(false);
            honorSprite.gameObject.SetActive(true);
            
            if (info.damageRank==1)
            {
                honorSprite.spriteName="5.5_2_1";
            }else if (info.damageRank ==2)
            {
                honorSprite.spriteName = "5.5_2_2";
            }
            else if (info.damageRank == 3)
            {
                honorSprite.spriteName = "5.5_2_3";
            }else
            {
                label_rank.gameObject.SetActive(true);
                honorSprite.gameObject.SetActive(false);
                label_rank.text=info.damageRank.ToString();
            }
        }
		
		/// <summary>
		/// Writes the same widgets as RefreshUI, but takes the values from the current user and
		/// manager singletons instead of an info object.
		/// </summary>
		public void RefreshMeNoRank()
		{
			label_damage.text=LocalizationHelper.FormatString("LOCAL_TEXT_CS_141",WorldBossManager.Instance.MyTotalDamage.ToString());
            HeroName.GetComponent<HeroNameUI>().RefreshName(User.Me.CurHero.UserHeroName,(int)UpgradeManager.Instance.ReBornLevel, (int)MonthCardManager.Instance.CurrentUserType - 1,(int)User.Me.CurHero.CurLevel);
			headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(User.Me.CurHero.HeroType);
			headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(User.Me.CurHero.FrameID);
			label_privilege.text = "VIP" + PrivilegeManager.Instance.UserPrivilege.ToString();
			privilege.SetActive(PrivilegeManager.Instance.UserPrivilege>0);
			label_power.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_70", "："+User.Me.CurHero.TotalPower.ToString());
			// The guild name is cleared when the user is not in a guild, so a name from an earlier
			// refresh is not left showing.
			if(GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild)
			{
				label_guildName.text=GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildName;
			}else
			{
				label_guildName.text=string.Empty;
			}
			// Net result of these four calls: the rank label is visible and the honor sprite
			// hidden, with a localized text in place of a number.
			label_rank.gameObject.SetActive(false);
			honorSprite.gameObject.SetActive(true);
			label_rank.gameObject.SetActive(true);
			honorSprite.gameObject.SetActive(false);
			label_rank.text=LocalizationHelper.FormatString("LOCAL_TEXT_CS_34");
		
		}


	}
}

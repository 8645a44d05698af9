/*
 * One row in the list of guild members offered as defenders for a building. Awake finds the
 * labels, sprites and choose button. InitMemberLine fills them from a GuildMemberInfo and stores
 * it in thisData. Clicking choose casts "ChooseOneGuardIn" on the "GuildWarUI" channel with the
 * hero UUID, then closes the chooser popup, so InitMemberLine must run before any click.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;


namespace IxdeZo.UI
{
	public class DefenseMemberColumnUI : MonoBehaviour
	{
		
		private UILabel name; 
		private UILabel lvl;
		private UILabel author;
		private UILabel heroType;
		private UILabel heroPower;
		private UILabel lastIn;
		private GameObject btn_choose;
		
		private UISprite heroIcon;
		private UISprite heroLine;

		/// <summary>
		/// Assigned only at the end of InitMemberLine. OnChooseBtnClick reads its HeroUUID.
		/// </summary>
		public GuildMemberInfo thisData;
		public bool isChosen;



		// Use this for initialization
		void Awake () {
			
			LoadContent();
			UIEventListener.Get(btn_choose).onClick = OnChooseBtnClick;
			
		}
		
		private void LoadContent()
		{
			name = MMUIHelper.FindDeepChild(gameObject, "label_name").gameObject.GetComponent<UILabel>();
			lvl = MMUIHelper.FindDeepChild(gameObject, "label_level").gameObject.GetComponent<UILabel>();
			author = MMUIHelper.FindDeepChild(gameObject, "label_author").gameObject.GetComponent<UILabel>();
			heroType = MMUIHelper.FindDeepChild(gameObject, "label_heroType").gameObject.GetComponent<UILabel>();
			heroPower = MMUIHelper.FindDeepChild(gameObject, "label_power").gameObject.GetComponent<UILabel>();
			lastIn = MMUIHelper.FindDeepChild(gameObject, "label_lastIn").gameObject.GetComponent<UILabel>();
			
			btn_choose = MMUIHelper.FindDeepChild(gameObject, "btn_defenseIn").gameObject;
			
			heroIcon = MMUIHelper.FindDeepChild(gameObject, "headIcon").gameObject.GetComponent<UISprite>();
			
			heroLine = MMUIHelper.FindDeepChild(gameObject, "headLine").gameObject.GetComponent<UISprite>();
			
		}
		
		public void InitMemberLine(GuildMemberInfo data)
		{
			name.text = data.UserHeroName;
			lvl.text = "Lv" + data.CurLevel.ToString();
			// Any authority value other than the three listed leaves the label's previous text.
			switch (data.MemberAuthor) {
			case GuildAuthor.Leader:
				author.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_142");
				break;
			case GuildAuthor.ViceLeader:
				author.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_143");
				break;
			case GuildAuthor.Member:
				author.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_144");
				break;
			default:
				break;
			}
			heroType.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_88", HeroUIUtil.GetHeroTypeDes(data.HeroType, data.TotalLevel));
			heroPower.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_70",": " + data.FightPower);
			lastIn.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_131", TimeViewHelper.GetTimeString (data.OffLineTime));
			
			// Each of the four hero types maps to its own icon sprite. Any other type keeps the
			// icon's previous sprite.
			switch (data.HeroType) {
			case HeroType.Archer:
				heroIcon.spriteName = "ding_2_3";
				break;
			case HeroType.Warrior:
				heroIcon.spriteName = "ding_2_2";
				break;
			case HeroType.Mage:
				heroIcon.spriteName = "ding_2_4";
				break;
			case HeroType.Knight:
				heroIcon.spriteName = "ding_2_1";
				break;
			default:
				break;
			}
			
			heroLine.spriteName = HeroUIUtil.GetHeadFrameSpriteName(data.UpgradeLevel);
			
			thisData = data;
		}

		/// <summary>
		/// GuildBattleBuildDetailPopupUI listens on "GuildWarUI". It reads the "guard" entry and
		/// adds that hero to the building it is showing.
		/// </summary>
		private void OnChooseBtnClick(GameObject btn)
		{
			//choose in

			Singleton<MessageManager>.Instance.CastEvent("GuildWarUI", "ChooseOneGuardIn", 
			                                             MMUIHelper.Hash (new object[] { "guard", thisData.HeroUUID }));
			Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleChooseDefensePopup");
		}

	}
}

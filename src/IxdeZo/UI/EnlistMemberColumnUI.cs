/*
 * One row in the enlist list, letting the user pick guild members into or out of a shared chosen
 * list. InitMemberLine fills the row from an EnlistMemberScrollData and keeps a reference to it.
 * The choose and cancel buttons update both that data's isSelect flag and
 * GuildBattleManager.EnlistChosenList, swap which button is visible, and cast "RefreshEnlistIns"
 * on the "Data" channel. The selection flag lives in the scroll data, so a row drawn again from
 * the same data shows the same button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class EnlistMemberColumnUI : MonoBehaviour
	{
		
		private UILabel name; 
		private UILabel lvl;			//Lv, Author, Hero type, Combat power, Last online
		private UILabel author;
		private UILabel heroType;
		private UILabel heroPower;
		private UILabel lastIn;
		private GameObject btn_choose;
		private GameObject btn_unchoose;
		
		private GameObject vipK;
		private UILabel  vipLabel;

		private UISprite heroIcon;
		private UISprite heroLine;
		
		
		private GuildMemberInfo _thisData;
		/// <summary>
		/// Its isSelect flag decides which of the two buttons is shown. The click handlers write
		/// it, and InitMemberLine and RefreshBtns read it.
		/// </summary>
		private EnlistMemberScrollData _sData;

		// Use this for initialization
		void Awake () {
			
			LoadContent();
			UIEventListener.Get(btn_choose).onClick = OnChooseBtnClick;
			UIEventListener.Get(btn_unchoose).onClick = OnCancelBtnClick;
			
		}
		
		private void LoadContent()
		{
			name = MMUIHelper.FindDeepChild(gameObject, "label_name").gameObject.GetComponent<UILabel>();
			lvl = MMUIHelper.FindDeepChild(gameObject, "label_level").gameObject.GetComponent<UILabel>();
			author = MMUIHelper.FindDeepChild(gameObject, "label_author").gameObject.GetComponent<UILabel>();
			heroType = MMUIHelper.FindDeepChild(gameObject, "label_heroType").gameObject.GetComponent<UILabel>();
			heroPower = MMUIHelper.FindDeepChild(gameObject, "label_power").gameObject.GetComponent<UILabel>();
			lastIn = MMUIHelper.FindDeepChild(gameObject, "label_lastIn").gameObject.GetComponent<UILabel>();
			
			btn_choose = MMUIHelper.FindDeepChild(gameObject, "btn_choose").gameObject;
			btn_unchoose = MMUIHelper.FindDeepChild(gameObject, "btn_cancel").gameObject;
			
			heroIcon = MMUIHelper.FindDeepChild(gameObject, "headIcon").gameObject.GetComponent<UISprite>();
			heroLine = MMUIHelper.FindDeepChild(gameObject, "headLine").gameObject.GetComponent<UISprite>();
			
			vipK = MMUIHelper.FindDeepChild (gameObject, "vip").gameObject;
			vipLabel = MMUIHelper.FindDeepChild (gameObject, "viplabel").gameObject.GetComponent<UILabel> ();
		}
		
		public void InitMemberLine(EnlistMemberScrollData sdata)
		{
			_sData = sdata;
			// Shorthand for the member inside the scroll data. The click handlers use its HeroUUID
			// as the entry in the shared chosen list.
			_thisData = sdata.memberInfo;
			name.text = _thisData.UserHeroName;
			lvl.text = "Lv" + _thisData.CurLevel.ToString();
			switch (_thisData.MemberAuthor) {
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
			heroType.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_88", HeroUIUtil.GetHeroTypeDes(_thisData.HeroType, _thisData.TotalLevel));
			heroPower.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_70",": " + _thisData.FightPower);
			lastIn.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_131", TimeViewHelper.GetTimeString (_thisData.OffLineTime));

			// The badge is hidden first so a row doesn't keep a badge from earlier data. For
			// example, Privilege 3 shows "VIP3", while 0 or less leaves it hidden.
			vipK.SetActive(false);
			if (_thisData.Privilege > 0) {
				vipK.SetActive (true);
				vipLabel.text = "VIP" + _thisData.Privilege.ToString ();
			}

			switch (_thisData.HeroType) {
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
			
			heroLine.spriteName = HeroUIUtil.GetHeadFrameSpriteName(_thisData.UpgradeLevel);
			
			//conditional judgement
			if (_sData.isSelect) {
				btn_choose.SetActive (false);
				btn_unchoose.SetActive (true);
			} else {
				btn_choose.SetActive (true);
				btn_unchoose.SetActive (false);
			}
		}

		/// <summary>
		/// Choose and cancel are never shown together: a selected member shows only cancel, an
		/// unselected one only choose.
		/// </summary>
		public void RefreshBtns()
		{
			if (_sData.isSelect) {
				btn_choose.SetActive (false);
				btn_unchoose.SetActive (true);
			} else {
				btn_choose.SetActive (true);
				btn_unchoose.SetActive (false);
			}
		}
		
		private void OnChooseBtnClick(GameObject btn)
		{
			//choose in
			if (Singleton<GuildBattleManager>.Instance.EnlistChosenList.Count < 15) {
				_sData.isSelect = true;
				Singleton<GuildBattleManager>.Instance.EnlistChosenList.Add (_thisData.HeroUUID);
				RefreshBtns ();
				// The "Data" channel is told that the chosen list changed.
				Singleton<MessageManager>.Instance.CastEvent ("Data", "RefreshEnlistIns");
			}
		}
		
		private void OnCancelBtnClick(GameObject btn)
		{
			//choose out
			if (Singleton<GuildBattleManager>.Instance.EnlistChosenList.Contains (_thisData.HeroUUID)) {
				_sData.isSelect = false;
				Singleton<GuildBattleManager>.Instance.EnlistChosenList.Remove (_thisData.HeroUUID);
				//swap btn
				RefreshBtns ();
				Singleton<MessageManager>.Instance.CastEvent ("Data", "RefreshEnlistIns");
			}
		}
	}
}

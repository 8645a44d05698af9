/*
 * Popup showing one guild-battle building: its name, an intact or destroyed icon, guard counts,
 * bonus and score texts, and three guard slots. OnWindowOpen takes the building from the
 * "buildInfo" hash entry and renders it with InitUI. OnInitialize listens on "GuildWarUI", where
 * "BuildInfoRefresh" redraws from GuildBattleManager.AllBuildsInfo, "ChooseOneGuardIn" adds a
 * guard to the current building, and "GetMemberList" opens the defender chooser. Most texts differ
 * between the Preparing state and every other battle state.
 */
using UnityEngine;
using System.Collections;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using System.Collections.Generic;

namespace IxdeZo.UI
{
	public class GuildBattleBuildDetailPopupUI : MMUIBaseWindow
	{
		
		private UILabel titleLabel;
		private GameObject closeBtn;
		private UISprite buildIcon;
		private UILabel insLabel1;
		private UILabel insLabel2;
		private UILabel insLabel3;
		private UILabel guardCountLabel;
		private UILabel bonusLabel;
		private UILabel nameLabel;
		private GameObject bottomIns;
		
		private GameObject guardPart1;
		private GameObject guardPart2;
		private GameObject guardPart3;

		/// <summary>
		/// Filled in LoadContent in the order guard1, guard2, guard3. InitUI indexes it 0 to 2, so
		/// its order matches the building's guard list.
		/// </summary>
		private List<GameObject> guards = new List<GameObject>();

		/// <summary>
		/// Set on window open and replaced on "BuildInfoRefresh". Events match buildings through
		/// its BuildingID.
		/// </summary>
		public BuildingDetailInfo thisInfo; 



		public override void OnInitialize ()
		{
			base.OnInitialize ();
			// Registered here and removed in OnDestroy, both on the "GuildWarUI" channel.
			Register("GuildWarUI");
			
			UIEventListener.Get (closeBtn).onClick = OnButtonClick;
		}
		
		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			// The as cast yields null if "buildInfo" holds another type, and InitUI would then
			// fail on its first field.
			thisInfo = hash["buildInfo"] as BuildingDetailInfo;
			
			InitUI(thisInfo);
		}

		public override void OnDestroy ()
		{
			Singleton<IxdeZo.Data.MessageManager>.Instance.RemoveListener(EventHandler, "GuildWarUI");
			base.OnDestroy ();
		}
		
		public override void LoadContent ()
		{
			titleLabel = MMUIHelper.FindDeepChild(gameObject, "title").gameObject.GetComponent<UILabel>();
			closeBtn = MMUIHelper.FindDeepChild(gameObject, "closeBtn").gameObject;
			buildIcon = MMUIHelper.FindDeepChild(gameObject, "buildIcon").gameObject.GetComponent<UISprite>();
			insLabel1 = MMUIHelper.FindDeepChild(gameObject, "ins1").gameObject.GetComponent<UILabel>();
			insLabel2 = MMUIHelper.FindDeepChild(gameObject, "ins2").gameObject.GetComponent<UILabel>();
			insLabel3 = MMUIHelper.FindDeepChild(gameObject, "ins3").gameObject.GetComponent<UILabel>();
			guardCountLabel = MMUIHelper.FindDeepChild(gameObject, "guardCountLabel").gameObject.GetComponent<UILabel>();
			bonusLabel = MMUIHelper.FindDeepChild(gameObject, "bonusLabel").gameObject.GetComponent<UILabel>();
			bottomIns = MMUIHelper.FindDeepChild(gameObject, "bottomIns").gameObject;
			nameLabel = MMUIHelper.FindDeepChild(gameObject, "bNameLabel").gameObject.GetComponent<UILabel>();
			
			guardPart1 = MMUIHelper.FindDeepChild(gameObject, "guard1").gameObject;
			guardPart2 = MMUIHelper.FindDeepChild(gameObject, "guard2").gameObject;
			guardPart3 = MMUIHelper.FindDeepChild(gameObject, "guard3").gameObject;
			
			guards.Add(guardPart1);
			guards.Add(guardPart2);
			guards.Add(guardPart3);
		}
		
		public void Register(string type)
		{
			Singleton<IxdeZo.Data.MessageManager>.Instance.AddListener(EventHandler, type);
		}
		
		public void Obsolete()
		{
		}
		
		public void EventHandler(string key, Hashtable hash)
		{
			if (gameObject.activeSelf) {
				// RefreshUI draws the matching entry in AllBuildsInfo, then thisInfo is swapped
				// for that entry so later events use the fresh data. If several entries share the
				// ID, the last one wins.
				if (key == "BuildInfoRefresh") {
					RefreshUI();
					foreach (var item in Singleton<GuildBattleManager>.Instance.AllBuildsInfo) {
						if (item.BuildingID == thisInfo.BuildingID) {
							thisInfo = item;
						}
					}
				}

				if (key == "ChooseOneGuardIn") {
					var uuid = hash ["guard"].ToString ();
					Singleton<GuildBattleManager> .Instance.AddGuardToBuild (thisInfo.BuildingID, uuid);
				}
				
				if (key == "GetMemberList") {
					Singleton<MMUIManager>.Instance.OpenWindow("GuildBattleChooseDefensePopup");
				}
			}	
		}

		/// <summary>
		/// Only the close button is wired to this handler, and it closes this popup by its window
		/// key.
		/// </summary>
		public void OnButtonClick(GameObject btn)
		{
			if (btn == closeBtn) {
				Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleBuildDetailPopup");
			}
		}

		public void RefreshUI()
		{
			foreach (var item in Singleton<GuildBattleManager>.Instance.AllBuildsInfo) {
				if (item.BuildingID == thisInfo.BuildingID) {
					InitUI(item);
				}
			}
		}

		public void InitUI(BuildingDetailInfo info)
		{
			nameLabel.text = info.BuildingType.ToString ();
			// The building counts as destroyed when no guard is undefeated, including when the
			// guard list is empty. The destroyed sprite is shown only outside Preparing.
			bool isIconDestroyed = true;
			foreach (var item in info.GuardInfoList) {
				if (!item.IsDefeated)
					isIconDestroyed = false;
			}
			if (isIconDestroyed && Singleton<GuildBattleManager>.Instance.CurrentBattleState != BattleStateEnum.Preparing) {
				buildIcon.spriteName = GuildBattleUIUtil.GetDestroyedSpriteName(info);
			}
			else {
				buildIcon.spriteName 	= GuildBattleUIUtil.GetCommonSpriteName(info);
			}
			// For example, 3 guards with 1 defeated gives 2 remaining. Preparing shows "2/3", and
			// other states show the defeated count "1/3".
			int remainedGuardCount = info.GuardInfoList.FindAll(t => !t.IsDefeated).Count;
			guardCountLabel.text 	= remainedGuardCount.ToString() + "/3";

			//preparing状态和battling状态的显示不同。具体来说line1和底下的整段
			if(Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Preparing)
			{
				titleLabel.text			= LocalizationHelper.FormatString ("LOCAL_TEXT_CS_59");

				insLabel1.text 			= LocalizationHelper.FormatString ("LOCAL_TEXT_CS_183");
				guardCountLabel.text 	= remainedGuardCount.ToString() + "/3";
				bottomIns.SetActive (true);
			}
			else
			{
				// Buildings with ID above 5 get one title, and IDs up to 5 get another.
				if (info.BuildingID > 5) {
					titleLabel.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_184");
				} else {
					titleLabel.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_185");
				}

				insLabel1.text 			= LocalizationHelper.FormatString ("LOCAL_TEXT_CS_186");
				guardCountLabel.text 	= (3 - remainedGuardCount).ToString() + "/3";
				bottomIns.SetActive(false);
			}

			bonusLabel.text 		= LocalizationHelper.FormatString ("LOCAL_TEXT_CS_187",GuildBattleUIUtil.GetBonusString(info));

			// Each listed building type has a fixed score of 100, 150 or 200. Any other type shows
			// 0.
			int score = 0;
			switch (info.BuildingType) {
			case BuildingTypeEnum.兵营:
				score = 150;
				break;
			case BuildingTypeEnum.哨塔:
				score = 100;
				break;
			case BuildingTypeEnum.铁匠铺:
				score = 150;
				break;
			case BuildingTypeEnum.营地:
				score = 100;
				break;
			case BuildingTypeEnum.城堡:
				score = 200;
				break;
			default:
				break;
			}
			insLabel2.text 			= LocalizationHelper.FormatString ("LOCAL_TEXT_CS_188",info.BuildingType.ToString (), score.ToString());
			insLabel3.text			= GuildBattleUIUtil.GetBuildInsString (info);

			// Slot i shows guard i when the list has at least i+1 guards, otherwise it is drawn
			// empty. For example, two guards fill slots 0 and 1, and slot 2 is empty. Guards past
			// the third are not drawn.
			for (int i = 0; i < 3; i++) {
				if(info.GuardInfoList.Count >= (i+1))
				{
					guards[i].GetComponent<GuildBattleGuardStatusUI>().Init (info, info.GuardInfoList[i]);
				}
				else
				{
					guards[i].GetComponent<GuildBattleGuardStatusUI>().InitEmpty (info);
				}
			}
		}

	}
}

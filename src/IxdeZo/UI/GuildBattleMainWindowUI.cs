/*
 * Drives the guild battle main screen. LoadContent looks up each widget by its child name, and
 * OnInitialize then routes the eleven buttons to one click handler and subscribes to "GuildWarUI"
 * messages. RefreshUI shows or hides the bars for the current battle state, which it reads from
 * GuildBattleManager. It always ends by calling RefreshTimer and RefreshBuildsState, so a full
 * refresh also redraws the countdowns and the ten building widgets, while messages can trigger
 * each of these alone. Data shown comes from shared singletons at refresh time, and OnInitialize
 * needs the objects that LoadContent fills.
 */
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
	/// <summary>
	/// The XLua attributes mark the class for Lua access and hotfix patching, so its public method
	/// names and signatures are visible to Lua code.
	/// </summary>
	[Hotfix]
	[LuaCallCSharp]
	public class GuildBattleMainWindowUI : MMUIBaseWindow
	{
		/// <summary>
		/// Enemy-side building objects, filled by OnInitialize in the order Smithy, Barrack, Camp,
		/// Castle, WatchTower; OurBuilds below uses the same order for our side.
		/// </summary>
		private List<GameObject> EnemyBuilds;
		private List<GameObject> OurBuilds;

		private GameObject CampE;

		private GameObject WatchTowerE;

		private GameObject BarrackE;

		private GameObject SmithyE;

		private GameObject CastleE;

		private GameObject CampO;

		private GameObject WatchTowerO;

		private GameObject BarrackO;

		private GameObject SmithyO;

		private GameObject CastleO;

		/// <summary>
		/// Holds the attack-count label; RefreshUI shows it only while our guild is enlisted in the
		/// Fighting or Preparing state.
		/// </summary>
		private GameObject AttackCounterBar;

		private UILabel AttackCounterLabel;

		private GameObject LootBtn;

		private GameObject SettingBtn;

		private GameObject EncourageBtn;

		private GameObject ReportBtn;

		private GameObject BattleStateBar;

		private GameObject OurState;

		private GameObject EnemyState;

		private UISprite BattleStageLabel;

		private UILabel BattleStateTimerLabel;

		private UISprite EIcon;

		private UISprite OIcon;

		private UILabel EGuildNameLabel;

		private UILabel OGuildNameLabel;

		private UILabel EGuildScoreLabel;

		private UILabel OGuildScoreLabel;

		/// <summary>
		/// Both HP bars are driven by fillAmount, which RefreshUI sets from a guard-remaining count
		/// during Fighting.
		/// </summary>
		private UISprite EHPBar;

		private UISprite OHPBar;

		private GameObject BackBtn;

		private GameObject RankBtn;

		private GameObject InstructionBtn;

		private GameObject ShopBtn;

		private UILabel SoulCoinLabel;

		private GameObject EnlistBar;

		private GameObject EnlistHelpBtn;

		private GameObject WaitEnlistPart;

		private GameObject NotEnlistIns;

		private UILabel EnlistTimerLabel;

		private GameObject EnlistBtn;

		private GameObject WaitingBar;

		private UILabel WaitingTimer1Label;

		private UILabel WaitingTimer2Label;

		/// <summary>
		/// Shown only in the WaitingNext state, where it holds either the last battle's summary
		/// (ReportInfoPart) or NoFightLabel.
		/// </summary>
		private GameObject ReportBar;

		private GameObject ReportInfoPart;

		private GameObject NoFightLabel;

		private UILabel NextBattleTimerLabel;

		private GameObject LastBattleReportBtn;

		private UISprite ReIconE;

		private UISprite ReIconO;

		private UILabel ReNameE;

		private UILabel ReNameO;

		private UILabel ReScoreE;

		private UILabel ReScoreO;

		private UISprite ReSuccessIcon;

		private UILabel ReScoreLabel;

		private UILabel ReScoreDeltaLabel;

		private UILabel ReBestNameLabel;

		private UILabel ReBestCountLabel;

		private UILabel ReMostEnNameLabel;

		private UILabel ReEncourageNumLabel;

		/// <summary>
		/// Mask is turned on in every non-fighting layout and off only when the enlisted player
		/// sees the live battle bar.
		/// </summary>
		private GameObject Mask;

		/// <summary>
		/// Clouds is turned on only in the Preparing state for an enlisted guild; every other
		/// handled branch turns it off.
		/// </summary>
		private GameObject Clouds;

		public GuildBattleMainWindowUI()
		{
			// The lists are created here so that OnInitialize can add to them; they start empty
			// until then.
			EnemyBuilds = new List<GameObject>();
			OurBuilds = new List<GameObject>();
		}

		public override void OnInitialize()
		{
			base.OnInitialize();
			// Subscribes EventHandler to "GuildWarUI" messages. Only OnDestroy removes the
			// listener, so the handler relies on its activeSelf check to ignore messages while the
			// window is hidden.
			Register("GuildWarUI");
			// Each button gets the same delegate, and OnButtonClick tells them apart by comparing
			// the sender with the stored fields, so these fields must be set by LoadContent before
			// this runs.
			UIEventListener.Get(BackBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(RankBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(EncourageBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(EnlistBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(EnlistHelpBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(InstructionBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(ShopBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(LootBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(ReportBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(SettingBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			UIEventListener.Get(LastBattleReportBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
			// Adds the building objects found by LoadContent; if LoadContent has not run yet, the
			// lists would hold null entries.
			EnemyBuilds.Add(SmithyE);
			EnemyBuilds.Add(BarrackE);
			EnemyBuilds.Add(CampE);
			EnemyBuilds.Add(CastleE);
			EnemyBuilds.Add(WatchTowerE);
			OurBuilds.Add(SmithyO);
			OurBuilds.Add(BarrackO);
			OurBuilds.Add(CampO);
			OurBuilds.Add(CastleO);
			OurBuilds.Add(WatchTowerO);
		}

		public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen(hash, windowInfoData);
			// Each opening of the window rebuilds the whole layout from the manager's current
			// state, because no layout is cached between openings.
			RefreshUI();
		}

		public override void OnDestroy()
		{
			// Removes the listener added by Register in OnInitialize, before the base teardown
			// runs.
			Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "GuildWarUI");
			base.OnDestroy();
		}

		public override void LoadContent()
		{
			// Each field is found by searching the window's hierarchy for a child with the given
			// name. Several hierarchy names differ from the field names, for example
			// "AttackCountBar" for AttackCounterBar, "EndBar" for WaitingBar and "ReTopBar" for
			// ReportInfoPart, so renaming a child in the prefab means changing the string here.
			CampE = MMUIHelper.FindDeepChild(gameObject, "CampE").gameObject;
			BarrackE = MMUIHelper.FindDeepChild(gameObject, "BarrackE").gameObject;
			SmithyE = MMUIHelper.FindDeepChild(gameObject, "SmithyE").gameObject;
			WatchTowerE = MMUIHelper.FindDeepChild(gameObject, "WatchTowerE").gameObject;
			CastleE = MMUIHelper.FindDeepChild(gameObject, "CastleE").gameObject;
			CampO = MMUIHelper.FindDeepChild(gameObject, "CampO").gameObject;
			BarrackO = MMUIHelper.FindDeepChild(gameObject, "BarrackO").gameObject;
			SmithyO = MMUIHelper.FindDeepChild(gameObject, "SmithyO").gameObject;
			WatchTowerO = MMUIHelper.FindDeepChild(gameObject, "WatchTowerO").gameObject;
			CastleO = MMUIHelper.FindDeepChild(gameObject, "CastleO").gameObject;
			AttackCounterBar = MMUIHelper.FindDeepChild(gameObject, "AttackCountBar").gameObject;
			// Label and sprite fields take the NGUI component from the found object, while button
			// and bar fields keep the GameObject itself.
			AttackCounterLabel = MMUIHelper.FindDeepChild(gameObject, "ACBLabel").gameObject.GetComponent<UILabel>();
			LootBtn = MMUIHelper.FindDeepChild(gameObject, "LootBtn").gameObject;
			SettingBtn = MMUIHelper.FindDeepChild(gameObject, "SettingBtn").gameObject;
			EncourageBtn = MMUIHelper.FindDeepChild(gameObject, "EncourageBtn").gameObject;
			ReportBtn = MMUIHelper.FindDeepChild(gameObject, "ReportBtn").gameObject;
			BattleStateBar = MMUIHelper.FindDeepChild(gameObject, "BattleStateBar").gameObject;
			OurState = MMUIHelper.FindDeepChild(gameObject, "OurState").gameObject;
			EnemyState = MMUIHelper.FindDeepChild(gameObject, "EnemyState").gameObject;
			BattleStageLabel = MMUIHelper.FindDeepChild(gameObject, "BattleStageLabel").gameObject.GetComponent<UISprite>();
			BattleStateTimerLabel = MMUIHelper.FindDeepChild(gameObject, "BattleStateTimerLabel").gameObject.GetComponent<UILabel>();
			EIcon = MMUIHelper.FindDeepChild(gameObject, "EIcon").gameObject.GetComponent<UISprite>();
			OIcon = MMUIHelper.FindDeepChild(gameObject, "OIcon").gameObject.GetComponent<UISprite>();
			EGuildNameLabel = MMUIHelper.FindDeepChild(gameObject, "ENameLabel").gameObject.GetComponent<UILabel>();
			OGuildNameLabel = MMUIHelper.FindDeepChild(gameObject, "ONameLabel").gameObject.GetComponent<UILabel>();
			EGuildScoreLabel = MMUIHelper.FindDeepChild(gameObject, "EScoreLabel").gameObject.GetComponent<UILabel>();
			OGuildScoreLabel = MMUIHelper.FindDeepChild(gameObject, "OScoreLabel").gameObject.GetComponent<UILabel>();
			EHPBar = MMUIHelper.FindDeepChild(gameObject, "EHP").gameObject.GetComponent<UISprite>();
			OHPBar = MMUIHelper.FindDeepChild(gameObject, "OHP").gameObject.GetComponent<UISprite>();
			BackBtn = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
			RankBtn = MMUIHelper.FindDeepChild(gameObject, "btn_rank").gameObject;
			InstructionBtn = MMUIHelper.FindDeepChild(gameObject, "btn_ins").gameObject;
			ShopBtn = MMUIHelper.FindDeepChild(gameObject, "btn_shop").gameObject;
			SoulCoinLabel = MMUIHelper.FindDeepChild(gameObject, "soulCoinLabel").gameObject.GetComponent<UILabel>();
			EnlistBar = MMUIHelper.FindDeepChild(gameObject, "EnlistBar").gameObject;
			EnlistHelpBtn = MMUIHelper.FindDeepChild(gameObject, "ElBHelpBtn").gameObject;
			EnlistTimerLabel = MMUIHelper.FindDeepChild(gameObject, "ElbTimerLabel").gameObject.GetComponent<UILabel>();
			EnlistBtn = MMUIHelper.FindDeepChild(gameObject, "EnlistBtn").gameObject;
			WaitEnlistPart = MMUIHelper.FindDeepChild(gameObject, "ElBTimerBg").gameObject;
			NotEnlistIns = MMUIHelper.FindDeepChild(gameObject, "EnlistEndLabel").gameObject;
			WaitingBar = MMUIHelper.FindDeepChild(gameObject, "EndBar").gameObject;
			WaitingTimer1Label = MMUIHelper.FindDeepChild(gameObject, "EBPrepareTimerLabel").gameObject.GetComponent<UILabel>();
			WaitingTimer2Label = MMUIHelper.FindDeepChild(gameObject, "EBBattleTimerLabel").gameObject.GetComponent<UILabel>();
			ReportBar = MMUIHelper.FindDeepChild(gameObject, "ReportBar").gameObject;
			ReportInfoPart = MMUIHelper.FindDeepChild(gameObject, "ReTopBar").gameObject;
			NoFightLabel = MMUIHelper.FindDeepChild(gameObject, "NoFightLabel").gameObject;
			NextBattleTimerLabel = MMUIHelper.FindDeepChild(gameObject, "RePrepareTimerLabel").gameObject.GetComponent<UILabel>();
			LastBattleReportBtn = MMUIHelper.FindDeepChild(gameObject, "LastReportBtn").gameObject;
			ReIconE = MMUIHelper.FindDeepChild(gameObject, "ReIconE").gameObject.GetComponent<UISprite>();
			ReIconO = MMUIHelper.FindDeepChild(gameObject, "ReIconO").gameObject.GetComponent<UISprite>();
			ReNameE = MMUIHelper.FindDeepChild(gameObject, "ReNameLabelE").gameObject.GetComponent<UILabel>();
			ReNameO = MMUIHelper.FindDeepChild(gameObject, "ReNameLabelO").gameObject.GetComponent<UILabel>();
			ReScoreE = MMUIHelper.FindDeepChild(gameObject, "ReScoreE").gameObject.GetComponent<UILabel>();
			ReScoreO = MMUIHelper.FindDeepChild(gameObject, "ReScoreO").gameObject.GetComponent<UILabel>();
			ReSuccessIcon = MMUIHelper.FindDeepChild(gameObject, "ReSucIcon").gameObject.GetComponent<UISprite>();
			ReScoreLabel = MMUIHelper.FindDeepChild(gameObject, "ReScoreLabel").gameObject.GetComponent<UILabel>();
			ReScoreDeltaLabel = MMUIHelper.FindDeepChild(gameObject, "ReScoreCount").gameObject.GetComponent<UILabel>();
			ReBestNameLabel = MMUIHelper.FindDeepChild(gameObject, "ReBestNameLabel").gameObject.GetComponent<UILabel>();
			ReBestCountLabel = MMUIHelper.FindDeepChild(gameObject, "ReBestCount").gameObject.GetComponent<UILabel>();
			ReMostEnNameLabel = MMUIHelper.FindDeepChild(gameObject, "ReMostEnLabel").gameObject.GetComponent<UILabel>();
			ReEncourageNumLabel = MMUIHelper.FindDeepChild(gameObject, "ReEnCount").gameObject.GetComponent<UILabel>();
			Mask = MMUIHelper.FindDeepChild(gameObject, "mask").gameObject;
			Clouds = MMUIHelper.FindDeepChild(gameObject, "Clouds").gameObject;
		}

		public void Register(string type)
		{
			// Adds EventHandler as a listener for the given message type on the shared
			// MessageManager; OnInitialize calls this with "GuildWarUI".
			Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
		}

		public void Obsolete()
		{
		}

		/// <summary>
		/// Dispatches by message key while the window object is active; unknown keys and all
		/// messages received while it is inactive are ignored. For example, "UpdateTimer" only
		/// rewrites the countdown labels, while "refreshMainUI" and "reportInfoRefresh" both
		/// rebuild the full layout.
		/// </summary>
		public void EventHandler(string key, Hashtable hash)
		{
			if (gameObject.activeSelf)
			{
				if (key == "UpdateTimer")
				{
					RefreshTimer();
					return;
				}
				if (key == "SoulCoin")
				{
					RefreshSoulCoin();
					return;
				}
				if (key == "reportInfoRefresh")
				{
					RefreshUI();
					return;
				}
				if (key == "refreshMainUI")
				{
					RefreshUI();
					return;
				}
				if (key == "GetMemberList")
				{
					// The enlist popup opens only if the building detail popup is not already
					// open; otherwise the message is dropped without showing anything.
					if (!Singleton<MMUIManager>.Instance.IsWindowOpen("GuildBattleBuildDetailPopup"))
					{
						Singleton<MMUIManager>.Instance.OpenWindow("GuildBattleEnlistPopup");
					}
					return;
				}
				if (key == "BuildInfoRefresh")
				{
					RefreshBuildsState();
					return;
				}
			}
		}

		public void OnButtonClick(GameObject btn)
		{
			// Back and Shop both close this window before opening the next one, so this window
			// does not stay open underneath the guild or store window.
			if (btn == BackBtn)
			{
				Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleMainWindow");
				Singleton<MMUIManager>.Instance.OpenWindow("GuildMainWindow");
			}
			else if (btn == RankBtn)
			{
				Singleton<MMUIManager>.Instance.OpenWindow("EDTotalRankPopup");
			}
			else if (btn == InstructionBtn)
			{
				MessageHelper.ShowNormalText(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_61"), LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_63"));
			}
			else if (btn == EnlistHelpBtn)
			{
				MessageHelper.ShowNormalText(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_62"), LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_64"));
			}
			else if (btn == EnlistBtn)
			{
				// Enlisting needs three checks in this order: the player's role must be President
				// or ViceLeader, the guild level must be at least 3, and the hero's CurMaxStage
				// must reach GuildBattleNeedMaxStage. For example, a ViceLeader in a level 2 guild
				// gets the JG_56 message and no request is made.
				if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.President || Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.ViceLeader)
				{
					if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BasicGuildData.GuildLevel < 3)
					{
						MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_56"));
					}
					else if (User.Me.CurHero.CurMaxStage < MonoSingleton<UniData>.Instance.GuildBattleNeedMaxStage)
					{
						MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_57"));
					}
					else
					{
						Singleton<GuildDataManager>.Instance.GetGuildMemberList();
					}
				}
				else
				{
					MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_58"));
				}
			}
			else if (btn == LootBtn)
			{
				Singleton<MMUIManager>.Instance.OpenWindow("GuildBattleLootPopup");
			}
			else if (btn == SettingBtn)
			{
				// Only heroes in the attender UUID list can open their own detail settings; others
				// get a short message instead of a request.
				if (Singleton<GuildBattleManager>.Instance.AllAttenderUUIDList.Contains(User.Me.CurHero.HeroUUID))
				{
					Singleton<GuildBattleManager>.Instance.GetPlayerDetailInfo(User.Me.CurHero.HeroUUID);
				}
				else
				{
					MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_59"));
				}
			}
			else if (btn == EncourageBtn)
			{
				Singleton<GuildBattleManager>.Instance.GetEncourageLogInfo();
			}
			else if (btn == ReportBtn || btn == LastBattleReportBtn)
			{
				// Both report buttons share this branch, and a report is requested only in the
				// Fighting or WaitingNext state; in the other states they only show the JG_60
				// message.
				if (Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Fighting || Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.WaitingNext)
				{
					Singleton<GuildBattleManager>.Instance.GetLastReportDetailInfo();
				}
				else
				{
					MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_60"));
				}
			}
			else if (btn == ShopBtn)
			{
				Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleMainWindow");
				// Opens the store with the "Page" key set to "Battle" and "Source" set to this
				// window's name, passed as a hashtable of key and value pairs.
				Singleton<MMUIManager>.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Battle", "Source", "GuildBattleMainWindow"));
			}
		}

		public void RefreshUI()
		{
			// State and enlistment are read once at the start, so the whole layout below is built
			// from one snapshot of the manager.
			BattleStateEnum currentBattleState = Singleton<GuildBattleManager>.Instance.CurrentBattleState;
			bool isEnlisted = Singleton<GuildBattleManager>.Instance.IsEnlisted;
			RefreshSoulCoin();
			// Each branch below sets only the objects it names, so an object a branch does not
			// touch keeps the visibility left by an earlier refresh; a state that none of the five
			// branches handles changes no visibility, but timers and buildings are still refreshed
			// at the end.
			if (currentBattleState == BattleStateEnum.WaitingNext)
			{
				AttackCounterBar.SetActive(false);
				Mask.SetActive(true);
				BattleStateBar.SetActive(false);
				EnlistBar.SetActive(false);
				WaitingBar.SetActive(false);
				ReportBar.SetActive(true);
				Clouds.SetActive(false);
				// The last report is read only in the enlisted path below; when not enlisted, the
				// NoFightLabel is shown instead and the report fields stay as they were.
				GuildBattleLastReportInfo lastBattleReprtInfo = Singleton<GuildBattleManager>.Instance.LastBattleReprtInfo;
				if (!isEnlisted)
				{
					ReportInfoPart.SetActive(false);
					NoFightLabel.SetActive(true);
				}
				else
				{
					ReportInfoPart.SetActive(true);
					NoFightLabel.SetActive(false);
					ReNameE.text = lastBattleReprtInfo.LastBattleBrief.EnemyGuildName;
					ReNameO.text = lastBattleReprtInfo.LastBattleBrief.OurGuildName;
					// Guild icon sprites are named by joining a fixed prefix with the icon ID, so
					// for example icon ID 3 selects the sprite named "5.8_tb_3".
					ReIconE.spriteName = "5.8_tb_" + lastBattleReprtInfo.LastBattleBrief.EnemyGuildIconID;
					ReIconO.spriteName = "5.8_tb_" + lastBattleReprtInfo.LastBattleBrief.OurGuildIconID;
					ReScoreE.text = lastBattleReprtInfo.LastBattleBrief.EnemyScore.ToString();
					ReScoreO.text = lastBattleReprtInfo.LastBattleBrief.OurScore.ToString();
					// The result picks one of three sprites and a sign for the score change. With
					// MyGuildMMRDelta 12, a win shows "+12", a draw always shows "+ 0", and any
					// other result shows "-12".
					if (lastBattleReprtInfo.Result == BattleResultEnum.Success)
					{
						ReSuccessIcon.spriteName = "5.8.1_7_1";
						ReScoreDeltaLabel.text = "+" + lastBattleReprtInfo.MyGuildMMRDelta;
					}
					else if (lastBattleReprtInfo.Result == BattleResultEnum.Draw)
					{
						ReSuccessIcon.spriteName = "5.8.1_7_2";
						ReScoreDeltaLabel.text = "+ 0";
					}
					else
					{
						ReSuccessIcon.spriteName = "5.8.1_7_3";
						ReScoreDeltaLabel.text = "-" + lastBattleReprtInfo.MyGuildMMRDelta;
					}
					// Shows the guild's current MMR from the manager next to the score change
					// taken from the report.
					ReScoreLabel.text = Singleton<GuildBattleManager>.Instance.MyGuildMMR.ToString();
					ReBestNameLabel.text = lastBattleReprtInfo.BestName;
					ReBestCountLabel.text = lastBattleReprtInfo.BestScore.ToString();
					ReMostEnNameLabel.text = lastBattleReprtInfo.EncName;
					ReEncourageNumLabel.text = lastBattleReprtInfo.EncCost.ToString();
				}
			}
			else if (currentBattleState == BattleStateEnum.Enlisting)
			{
				AttackCounterBar.SetActive(false);
				Mask.SetActive(true);
				BattleStateBar.SetActive(false);
				ReportBar.SetActive(false);
				Clouds.SetActive(false);
				// In Enlisting, an enlisted guild sees the waiting bar with its two countdowns,
				// and a guild that is not enlisted sees the enlist bar with its button and timer.
				if (isEnlisted)
				{
					EnlistBar.SetActive(false);
					WaitingBar.SetActive(true);
				}
				else
				{
					EnlistBar.SetActive(true);
					WaitingBar.SetActive(false);
				}
				EnlistBtn.SetActive(true);
				WaitEnlistPart.SetActive(true);
				NotEnlistIns.SetActive(false);
			}
			else if (currentBattleState == BattleStateEnum.Fighting)
			{
				ReportBar.SetActive(false);
				WaitingBar.SetActive(false);
				Clouds.SetActive(false);
				// Without enlistment during a fight, the enlist bar is reused with its button and
				// timer hidden and only the NotEnlistIns text shown.
				if (!isEnlisted)
				{
					AttackCounterBar.SetActive(false);
					Mask.SetActive(true);
					BattleStateBar.SetActive(false);
					EnlistBar.SetActive(true);
					NotEnlistIns.SetActive(true);
					EnlistBtn.SetActive(false);
					WaitEnlistPart.SetActive(false);
				}
				else
				{
					AttackCounterBar.SetActive(true);
					if (Singleton<GuildBattleManager>.Instance.AllAttenderUUIDList.Contains(User.Me.CurHero.HeroUUID))
					{
						// Shows the remaining attack chances over a fixed total of 2, so 1
						// remaining reads "1/2"; players who are not in the attender list get the
						// JG_66 text instead.
						AttackCounterLabel.text = Singleton<GuildBattleManager>.Instance.MyAttackChanceRemain.ToString() + "/2";
					}
					else
					{
						AttackCounterLabel.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_66");
					}
					Mask.SetActive(false);
					EnlistBar.SetActive(false);
					BattleStateBar.SetActive(true);
					BattleStageLabel.spriteName = "5.8.1_2_1";
					EnemyState.SetActive(true);
					EIcon.spriteName = "5.8_tb_" + Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.EnemyGuildIconID;
					EGuildNameLabel.text = Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.EnemyGuildName;
					EGuildScoreLabel.text = Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.EnemyScore.ToString();
					// Each bar's fill is 1 minus a guard-remaining count divided by 15; the enemy
					// bar uses OurGuardRemain and our bar uses EnemyGuardRemain. For example, a
					// count of 5 gives 1 - 5/15 ≈ 0.667, and a count of 0 fills the bar
					// completely.
					EHPBar.fillAmount = 1f - Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.OurGuardRemain / 15f;
					OurState.SetActive(true);
					OIcon.spriteName = "5.8_tb_" + Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.OurGuildIconID;
					OGuildNameLabel.text = Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.OurGuildName;
					OGuildScoreLabel.text = Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.OurScore.ToString();
					OHPBar.fillAmount = 1f - Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.EnemyGuardRemain / 15f;
				}
			}
			else if (currentBattleState == BattleStateEnum.Preparing)
			{
				ReportBar.SetActive(false);
				WaitingBar.SetActive(false);
				if (!isEnlisted)
				{
					Clouds.SetActive(false);
					AttackCounterBar.SetActive(false);
					Mask.SetActive(true);
					BattleStateBar.SetActive(false);
					EnlistBar.SetActive(true);
					NotEnlistIns.SetActive(true);
					EnlistBtn.SetActive(false);
					WaitEnlistPart.SetActive(false);
				}
				else
				{
					// Preparing is the only state in which Clouds is switched on, and only for an
					// enlisted guild.
					Clouds.SetActive(true);
					AttackCounterBar.SetActive(true);
					if (Singleton<GuildBattleManager>.Instance.AllAttenderUUIDList.Contains(User.Me.CurHero.HeroUUID))
					{
						// During Preparing, the counter shows a fixed "2/2" instead of
						// MyAttackChanceRemain.
						AttackCounterLabel.text = "2/2";
					}
					else
					{
						AttackCounterLabel.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_66");
					}
					Mask.SetActive(false);
					EnlistBar.SetActive(false);
					BattleStateBar.SetActive(true);
					// The battle stage sprite tells Preparing apart from Fighting, and both guild
					// panels stay hidden because no opponent data is shown yet.
					BattleStageLabel.spriteName = "5.8.1_2_2";
					EnemyState.SetActive(false);
					OurState.SetActive(false);
				}
			}
			else if (currentBattleState == BattleStateEnum.Matching)
			{
				ReportBar.SetActive(false);
				WaitingBar.SetActive(false);
				if (!isEnlisted)
				{
					Clouds.SetActive(false);
					AttackCounterBar.SetActive(false);
					Mask.SetActive(true);
					BattleStateBar.SetActive(false);
					EnlistBar.SetActive(true);
					NotEnlistIns.SetActive(true);
					EnlistBtn.SetActive(false);
					WaitEnlistPart.SetActive(false);
				}
				else
				{
					// An enlisted guild that is waiting for a match sees the waiting bar, the same
					// as in Enlisting; RefreshTimer fills its two labels with different offsets in
					// the two states.
					AttackCounterBar.SetActive(false);
					Mask.SetActive(true);
					BattleStateBar.SetActive(false);
					Clouds.SetActive(false);
					EnlistBar.SetActive(false);
					WaitingBar.SetActive(true);
					EnlistBtn.SetActive(true);
					WaitEnlistPart.SetActive(false);
					NotEnlistIns.SetActive(false);
				}
			}
			// Runs after the visibility changes so the countdown labels match the layout just
			// chosen; the building widgets are refreshed in every state.
			RefreshTimer();
			RefreshBuildsState();
		}

		public void RefreshTimer()
		{
			BattleStateEnum currentBattleState = Singleton<GuildBattleManager>.Instance.CurrentBattleState;
			// The counter value is cut to a whole number before formatting, so for example 59.9
			// becomes 59.
			int num = (int)Singleton<GuildBattleManager>.Instance.CurrentCounter.CurValue;
			if (currentBattleState == BattleStateEnum.WaitingNext)
			{
				NextBattleTimerLabel.text = MMUIHelper.GetStringTillHour(num);
			}
			else if (currentBattleState == BattleStateEnum.Fighting)
			{
				BattleStateTimerLabel.text = MMUIHelper.GetStringTillHour(num);
			}
			else if (currentBattleState == BattleStateEnum.Enlisting)
			{
				if (Singleton<GuildBattleManager>.Instance.IsEnlisted)
				{
					// Both waiting labels count up from the same base value with fixed offsets:
					// with num 100, the first label formats 28900 and the second formats 100 +
					// 172800 + 28800 = 201700.
					WaitingTimer1Label.text = MMUIHelper.GetStringTillHour(num + 28800);
					WaitingTimer2Label.text = MMUIHelper.GetStringTillHour(num + 172800 + 28800);
				}
				else
				{
					// Before enlisting, only the enlist countdown is updated, and the raw counter
					// value is shown without any offset.
					EnlistTimerLabel.text = MMUIHelper.GetStringTillHour(num);
				}
			}
			else if (currentBattleState == BattleStateEnum.Preparing)
			{
				BattleStateTimerLabel.text = MMUIHelper.GetStringTillHour(num);
			}
			else if (currentBattleState == BattleStateEnum.Matching && Singleton<GuildBattleManager>.Instance.IsEnlisted)
			{
				WaitingTimer1Label.text = MMUIHelper.GetStringTillHour(num);
				WaitingTimer2Label.text = MMUIHelper.GetStringTillHour(num + 172800);
			}
		}

		public void RefreshSoulCoin()
		{
			// Called from RefreshUI and directly on the "SoulCoin" message, so the coin count can
			// change without a full layout rebuild.
			SoulCoinLabel.text = Singleton<GuildBattleManager>.Instance.MySoulCoinNumber.ToString();
		}

		public void RefreshBuildsState()
		{
			// Passes each of the ten building infos in MapInfo to the GuildBattleBuildingUI
			// component on the matching object, with the E infos going to the enemy-side objects
			// and the O infos to ours. The component is looked up again on every call, so each of
			// these objects must carry a GuildBattleBuildingUI.
			CastleE.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.ECastleInfo);
			SmithyE.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.ESmithyInfo);
			BarrackE.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.EBarrackInfo);
			WatchTowerE.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.EWatchTowerInfo);
			CampE.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.ECampInfo);
			CastleO.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.OCastleInfo);
			SmithyO.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.OSmithyInfo);
			BarrackO.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.OBarrackInfo);
			WatchTowerO.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.OWatchTowerInfo);
			CampO.GetComponent<GuildBattleBuildingUI>().SetBuildingUI(Singleton<GuildBattleManager>.Instance.MapInfo.OCampInfo);
		}
	}
}

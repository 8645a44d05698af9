/*
 * Shows a popup with a headline for both guilds and a scrolling list of battle report rows.
 * OnInitialize subscribes EventHandler to "Data" messages and wires the close button;
 * OnWindowOpen, and any "reportInfoRefresh" message while the window is active, call RefreshPage;
 * OnDestroy unsubscribes. RefreshPage reads GuildBattleManager, showing the live brief during a
 * fight and the last report otherwise, then RefreshScroll wraps each stored log in
 * ReportLogScrollData for the LoopScrollView, whose callback fills one
 * GuildBattleReportDetailColumnUI per row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
	/// <summary>
	/// Carries one log through the loop scroll view; OnInitMemberData casts items back to this type
	/// to read thisLogInfo.
	/// </summary>
	public class ReportLogScrollData : LoopItemData
	{
		public GuildBattleLastReportLog thisLogInfo;

		public ReportLogScrollData(GuildBattleLastReportLog info)
		{
			thisLogInfo = info;
		}
	}

	[LuaCallCSharp(GenFlag.No)]
	[Hotfix(HotfixFlag.Stateless)]
	public class GuildBattleReportPopupUI : MMUIBaseWindow
	{
		private GameObject closeBtn;

		private UISprite EIcon;

		private UISprite OIcon;

		private UISprite EHP;

		private UISprite OHP;

		private UILabel EScore;

		private UILabel OScore;

		private UILabel EName;

		private UILabel OName;

		private UILabel EDistrict;

		private UILabel ODistrict;

		private LoopScrollView LogScroll;


		public GuildBattleReportPopupUI()
		{
		}

		public override void OnInitialize()
		{
			base.OnInitialize();
			// OnDestroy removes this listener with the same "Data" key, so the two strings must
			// stay equal for the pair to match.
			Register("Data");
			// Relies on LoadContent having already set closeBtn; OnButtonClick compares the
			// clicked object against it.
			UIEventListener.Get(closeBtn).onClick = new UIEventListener.VoidDelegate(OnButtonClick);
		}

		public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen(hash, windowInfoData);
			RefreshPage();
		}

		public override void OnDestroy()
		{
			Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
			base.OnDestroy();
		}

		public override void LoadContent()
		{
			closeBtn = MMUIHelper.FindDeepChild(base.gameObject, "closebtn").gameObject;
            EIcon = MMUIHelper.FindDeepChild(base.gameObject, "EIcon").gameObject.GetComponent<UISprite>();
            OIcon = MMUIHelper.FindDeepChild(base.gameObject, "OIcon").gameObject.GetComponent<UISprite>();
            EHP = MMUIHelper.FindDeepChild(base.gameObject, "EHP").gameObject.GetComponent<UISprite>();
            OHP = MMUIHelper.FindDeepChild(base.gameObject, "OHP").gameObject.GetComponent<UISprite>();
            EScore = MMUIHelper.FindDeepChild(base.gameObject, "EScoreLabel").gameObject.GetComponent<UILabel>();
            OScore = MMUIHelper.FindDeepChild(base.gameObject, "OScoreLabel").gameObject.GetComponent<UILabel>();
            EName = MMUIHelper.FindDeepChild(base.gameObject, "ENameLabel").gameObject.GetComponent<UILabel>();
            OName = MMUIHelper.FindDeepChild(base.gameObject, "ONameLabel").gameObject.GetComponent<UILabel>();
            EDistrict = MMUIHelper.FindDeepChild(base.gameObject, "EDistinctLabel").gameObject.GetComponent<UILabel>();
            ODistrict = MMUIHelper.FindDeepChild(base.gameObject, "ODistinctLabel").gameObject.GetComponent<UILabel>();
            LogScroll = MMUIHelper.FindDeepChild(base.gameObject, "detailScrollView").gameObject.GetComponent<LoopScrollView>();
        }

		public void Register(string type)
		{
			Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
		}

		public void Obsolete()
		{
		}

		public void EventHandler(string key, Hashtable hash)
		{
			// Messages are ignored while the window is hidden; OnWindowOpen refreshes anyway, so a
			// reopened window reads the manager again.
			if (base.gameObject.activeSelf && key == "reportInfoRefresh")
			{
				RefreshPage();
			}
		}

		public void OnButtonClick(GameObject btn)
		{
			if (btn == closeBtn)
			{
				Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleReportPopup");
			}
		}

		public void RefreshPage()
		{
			// Fighting uses the live CurrentBattleBrief; every other state uses
			// LastBattleReprtInfo.LastBattleBrief.
			if (Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Fighting)
			{
				EIcon.spriteName = "5.8_tb_" + Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.EnemyGuildIconID;
				OIcon.spriteName = "5.8_tb_" + Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.OurGuildIconID;
				// Each bar fills as the opposing count of remaining guards drops, out of 15: with
				// OurGuardRemain 6, EHP is 1 - 6/15 = 0.6; 0 gives a full bar and a count above 15
				// gives a negative value. The float cast stops 6/15 truncating to 0.
				EHP.fillAmount = 1f - (float)Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.OurGuardRemain / 15f;
				OHP.fillAmount = 1f - (float)Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.EnemyGuardRemain / 15f;
				EScore.text = Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.EnemyScore.ToString();
				OScore.text = Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.OurScore.ToString();
				EName.text = Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.EnemyGuildName;
				OName.text = Singleton<GuildBattleManager>.Instance.CurrentBattleBrief.OurGuildName;
				// Each branch sets district visibility explicitly, so switching state in either
				// direction shows or hides them correctly.
				EDistrict.gameObject.SetActive(false);
				ODistrict.gameObject.SetActive(false);
			}
			else
			{
				GuildBattleLastReportInfo lastBattleReprtInfo = Singleton<GuildBattleManager>.Instance.LastBattleReprtInfo;
				EIcon.spriteName = "5.8_tb_" + lastBattleReprtInfo.LastBattleBrief.EnemyGuildIconID;
				OIcon.spriteName = "5.8_tb_" + lastBattleReprtInfo.LastBattleBrief.OurGuildIconID;
				// After the battle the bars show score out of 2600 instead: EnemyScore 1300 gives
				// 0.5, and a score above 2600 gives more than 1.
				EHP.fillAmount = (float)lastBattleReprtInfo.LastBattleBrief.EnemyScore / 2600f;
				OHP.fillAmount = (float)lastBattleReprtInfo.LastBattleBrief.OurScore / 2600f;
				EScore.text = lastBattleReprtInfo.LastBattleBrief.EnemyScore.ToString();
				OScore.text = lastBattleReprtInfo.LastBattleBrief.OurScore.ToString();
				EName.text = lastBattleReprtInfo.LastBattleBrief.EnemyGuildName;
				OName.text = lastBattleReprtInfo.LastBattleBrief.OurGuildName;
				EDistrict.gameObject.SetActive(true);
				ODistrict.gameObject.SetActive(true);
				EDistrict.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_48", lastBattleReprtInfo.LastBattleBrief.EnemyDistrict);
				ODistrict.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_48", lastBattleReprtInfo.LastBattleBrief.OurDistrict);
			}

			// The list is rebuilt in both branches and always comes from LastBattleLogList,
			// whatever the battle state.
			RefreshScroll();
		}

		public void RefreshScroll()
		{
			// A fresh list is built on each call; an empty log list hands an empty list to the
			// scroll view.
			List<LoopItemData> list = new List<LoopItemData>();
			List<GuildBattleLastReportLog> lastBattleLogList = Singleton<GuildBattleManager>.Instance.LastBattleLogList;

			for (int i = 0; i < lastBattleLogList.Count; i++)
			{
				ReportLogScrollData item = new ReportLogScrollData(lastBattleLogList[i]);
				list.Add(item);
			}

			LogScroll.CommonInitOrReset(list, this.OnInitMemberData);
		}

		private void OnInitMemberData(LoopItemObject member, LoopItemData itemData)
		{
			// Every item RefreshScroll supplies is a ReportLogScrollData, so the as-cast holds for
			// them; the row widget must carry a GuildBattleReportDetailColumnUI.
			ReportLogScrollData reportLogScrollData = itemData as ReportLogScrollData;
			GuildBattleReportDetailColumnUI component = member.widget.GetComponent<GuildBattleReportDetailColumnUI>();
			component.InitColumn(reportLogScrollData.thisLogInfo);
		}
	}
}

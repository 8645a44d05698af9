/*
 * Shows the battle store page: a grid of store item rows, the soul-coin balance, the refresh
 * price, and back, guild-coin and refresh buttons. Awake finds the child widgets, sets the click
 * handlers and registers EventHandler on the "Data" channel, and OnDestroy removes it. Events act
 * only while this page is active and the "StoreWindow" window is open. A store refresh rebuilds
 * the rows from the store manager, while coin or sale events only re-render the existing rows
 * through theList. GenerateItems has to run before RefreshItems has any rows to update.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using System.Collections.Generic;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;

public class BattleStorePageUI : MonoBehaviour {

	private GameObject btn_back;

	private UILabel label_guildCoin;
	private GameObject btn_guildCoin;

	private Transform content;

	private UILabel label_refreshPrice;
	private GameObject btn_refresh;

	public GameObject StoreItem;
	/// <summary>
	/// Holds the row component of each row that GenerateItems created. It is cleared on each
	/// rebuild, and RefreshItems walks it to re-render rows without recreating them.
	/// </summary>
	private List<BattleStoreItemUI> theList = new List<BattleStoreItemUI>();

	public void Register(string type)
	{
		Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
	}

	public void Obsolete()
	{
	}

	/// <summary>
	/// "RefreshBattleStore" rebuilds every row from the manager's item data, while "SoulCoin" and
	/// "SoldBattleStoreItem" only redraw the labels and the rows that already exist.
	/// </summary>
	public void EventHandler(string key, Hashtable hash)
	{
		if (gameObject.activeSelf && Singleton<MMUIManager>.Instance.IsWindowOpen("StoreWindow"))
		{

			if (key == "RefreshBattleStore")
			{
				RefreshLabel();
				GenerateItems();
			}

			if (key == "SoulCoin" || key == "SoldBattleStoreItem")
			{
				RefreshLabel();
				RefreshItems();
			}
		}
	}

	// Use this for initialization
	void Awake () {

		LoadContent();


		/***	UI Event Listeners	***/
		UIEventListener.Get(btn_back).onClick = (GameObject go) => 
		{
			Singleton<MMUIManager>.Instance.CloseWindow("StoreWindow");

			// if not null, reopen the source window
			if(!string.IsNullOrEmpty(StoreWindowUI.sourceWindowKey))
			{
				Singleton<MMUIManager>.Instance.OpenWindow(StoreWindowUI.sourceWindowKey);

				// clear source window after use
				StoreWindowUI.sourceWindowKey = string.Empty;
			}
			else
			{
				// No source window was recorded, so the back button falls back to the castle
				// window.
				Singleton<MMUIManager>.Instance.OpenWindow("CastleWindow");
			}
		};
		UIEventListener.Get(btn_guildCoin).onClick = (GameObject go) => {
			// Members of a guild load the guild main data. Others see the create/join window if
			// the guild module is unlocked, or otherwise a short message with the stage that
			// unlocks it.
			if(Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.IsInGuild)
			{
				Singleton<GuildDataManager>.Instance.InitGuildMainData();
			}
			else
			{
				if(Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Guild))
				{
					Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("GuildCreateJoinWindow");
				}
				else
				{
					MessageHelper.ShowShortMessage(LocalizationHelper.FormatString ("LOCAL_TEXT_CS_454", Singleton<FensaVel.Guider.GuiderManager>.Instance.AllModuleUnlockData [FensaVel.Guider.ModuleEnum.Guild].UnlockStage.ToString ()));
				}
			}
		};
		// The listener is added in Awake and removed in OnDestroy.
		Register("Data");
		// The refresh button only asks the store manager to refresh. The page itself changes only
		// through EventHandler or RefreshUI.
		UIEventListener.Get (btn_refresh).onClick = RefreshStore;
	}

	void OnDestroy()
	{
		// This channel string must match the one passed to Register in Awake, or the handler stays
		// registered after the page is destroyed.
		Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
	}

	private void LoadContent()
	{
		btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
		label_guildCoin = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guildCoin");
		content = MMUIHelper.FindDeepChild(gameObject, "content");
		label_refreshPrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refreshPrice");
		btn_refresh = MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject;
		btn_guildCoin = MMUIHelper.FindDeepChild(gameObject, "btn_guildCoin").gameObject;
	}

	public void RefreshUI()
	{
		GenerateItems();
		RefreshLabel();
	}

	private void RefreshStore(GameObject btn)
	{
		Singleton<GuildBattleStoreManager>.Instance.RefreshStore();
	}

	public void RefreshLabel()
	{
		// A refresh price of zero shows a localized text in place of the number.
		if (Singleton<GuildBattleStoreManager>.Instance.BattleStoreRefreshPrice == 0) {
			label_refreshPrice.text = LocalizationHelper.FormatString ("LOCAL_CS_TEXT_JG_32");
		} else {
			label_refreshPrice.text = Singleton<GuildBattleStoreManager>.Instance.BattleStoreRefreshPrice.ToString();
		}
		label_guildCoin.text = Singleton<GuildBattleManager>.Instance.MySoulCoinNumber.ToString();
	}

	public void GenerateItems()
	{
		// Old rows are destroyed and the list is cleared before rebuilding, so repeated refreshes
		// don't stack rows. ResetPosition returns the scroll view to its start.
		MMUIHelper.DestroyAllChildren(content);
		content.GetComponent<UIScrollView>().ResetPosition();
		theList.Clear();
		for(int i = 0; i <Singleton<GuildBattleStoreManager>.Instance.AllBattleStoreItemInfo.Count; i++)
		{
			var v3 = new Vector3(-230f, 97f, 0);
			var storeItem = Instantiate(StoreItem) as GameObject;
			storeItem.transform.parent = content;
			storeItem.transform.localScale = Vector3.one;
			// Row i shows the entry at key i+1, so entries are read from 1 through Count.
			storeItem.GetComponent<BattleStoreItemUI>().SetStoreItem(Singleton<GuildBattleStoreManager>.Instance.AllBattleStoreItemInfo[i+1]);
			// Rows fill two per column: i/2 picks the column and i%2 picks the row. For example,
			// i=3 gives column 1, row 1, at (-230+220, 97-315) = (-10, -218).
			storeItem.transform.localPosition = v3 + new Vector3(220f * (i/2), -315f * (i%2), 0);
			theList.Add(storeItem.GetComponent<BattleStoreItemUI>());
		}
	}

	public void RefreshItems()
	{
		if (theList.Count != 0)
		{
			theList.ForEach((t) => 
			                {
				t.RefreshUI();
			});
		}
	}
}

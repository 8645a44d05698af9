/*
 * A popup for selling or using a chosen quantity of one held item. The quantity comes from a
 * scrollbar fraction of the held count, from min/max buttons that jump the bar, or from a typed
 * number that is converted back into a bar fraction. OnWindowOpen sets the mode from "CurSelect"
 * (defaulting to "Sale") and the item. RefreshUI resets the quantity to 1 and binds the action
 * button to selling, rolling random-box drops, or opening jewel boxes. Each action removes curNum
 * items from the current hero, then closes the window when none remain or refreshes it otherwise.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;

namespace IxdeZo.UI
{

	public class SellItemPopupUI : MMUIBaseWindow
	{
		private GameObject btn_close;
		private GameObject btn_sell;
		private GameObject btn_min;
		private GameObject btn_max;
        private UISprite itemIcon;
        private UISprite itemFrame;
	    private UILabel label_itemName;
		private GameObject singlePrice;
		private UILabel label_price;
		private UILabel sellNum;
		private UILabel label_curNum;
		private UILabel label_totalNum;
		private UISprite barFillSprite;
		private UIScrollBar scrollBar;
        private UIInput numInput;
        private UILabel label_title;
		
		private ItemInfo thisItemInfo;
		
		/// <summary>
		/// The quantity each action consumes; the scrollbar handler keeps it at 1 or more.
		/// </summary>
		private ObscuredInt curNum;
		/// <summary>
		/// "Sale" selects sell mode; any other value selects use mode.
		/// </summary>
		private string curSelect;
		
		public override void LoadContent ()
		{
			base.LoadContent ();
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "title");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_sell = MMUIHelper.FindDeepChild(gameObject, "btn_sell").gameObject;
            GameObject inBg = MMUIHelper.FindDeepChild(gameObject, "inBg").gameObject;
            btn_min = MMUIHelper.FindDeepChild(inBg, "btn_min").gameObject;
            btn_max = MMUIHelper.FindDeepChild(inBg, "btn_max").gameObject;
            itemIcon = MMUIHelper.FindDeepChild<UISprite>(inBg, "itemIcon");
            itemFrame = MMUIHelper.FindDeepChild<UISprite>(itemIcon.gameObject, "iFrame");
		    label_itemName = MMUIHelper.FindDeepChild<UILabel>(inBg, "label_itemName");
            singlePrice = MMUIHelper.FindDeepChild(inBg, "singlePrice").gameObject;
            sellNum = MMUIHelper.FindDeepChild<UILabel>(inBg, "sellNum");
		    label_price = MMUIHelper.FindDeepChild<UILabel>(inBg, "label_price");
            label_curNum = MMUIHelper.FindDeepChild<UILabel>(inBg, "label_curNum");
            label_totalNum = MMUIHelper.FindDeepChild<UILabel>(inBg, "label_totalNum");
            barFillSprite = MMUIHelper.FindDeepChild<UISprite>(inBg, "fillBar");
            scrollBar = MMUIHelper.FindDeepChild<UIScrollBar>(inBg, "scrollBar");
            numInput = MMUIHelper.FindDeepChild<UIInput>(inBg, "inputSellNum");

		}
		
		public override void OnInitialize ()
		{
			base.OnInitialize ();
			UIEventListener.Get (btn_close).onClick = (GameObject a) => {
				// Hides the object directly rather than going through MMUIManager.
				gameObject.SetActive (false);
			};
			UIEventListener.Get (btn_min).onClick = (GameObject a) => {
				scrollBar.value = 0;
			};
			UIEventListener.Get (btn_max).onClick = (GameObject a) => {
				scrollBar.value = 1;
			};
			scrollBar.onChange.Add (new EventDelegate (() => {
				barFillSprite.fillAmount = scrollBar.value;
				if (thisItemInfo != null) {
					// Held count times bar fraction, truncated: 7 held at 0.5 gives 3.5, so 3.
					// Products below 1, including a bar at 0, are clamped up to 1.
					curNum = (int)(User.Me.CurHero.ItemInfoList [thisItemInfo] * scrollBar.value);
					if(User.Me.CurHero.ItemInfoList [thisItemInfo] * scrollBar.value <1)
					{
						curNum = 1;
					}
					label_curNum.text = curNum.ToString ();
				}
			}));
			numInput.onSubmit.Add(new EventDelegate(()=>{
				if(thisItemInfo != null)
				{
					// int.Parse throws FormatException on non-numeric text. The count becomes a
					// fraction, so 3 of 12 sets the bar to 0.25.
					curNum = int.Parse(label_curNum.text);
					scrollBar.value =((float)(int)curNum)/((int)User.Me.CurHero.ItemInfoList [thisItemInfo]);
				}
			}));
		}
		
		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			if(hash.Contains("CurSelect"))
			{
				curSelect = hash["CurSelect"].ToString();
			}
			else
			{
				curSelect = "Sale";
			}
			if(hash.ContainsKey("ItemInfo"))
			{
				SetItemInfo(hash["ItemInfo"] as ItemInfo);
			}
		}
		
        public void SetItemInfo(ItemInfo item)
		{
			thisItemInfo = item;
			RefreshUI ();
		}
		
		private void RefreshUI()
		{
			// Every refresh starts the selection over at one item with the bar at zero, including
			// the refresh after an action.
			curNum = 1;
			scrollBar.value = 0;
            itemIcon.spriteName = ItemUIUtil.GetItemSpriteName(thisItemInfo);
            itemFrame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisItemInfo);
			label_itemName.text = thisItemInfo.LocalName;
			label_curNum.text = curNum.ToString ();
			label_totalNum.text = User.Me.CurHero.ItemInfoList [thisItemInfo].ToString ();
			label_price.text = thisItemInfo.SellPrice.ToString ();
			if (curSelect == "Sale") {
				label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_104");
				singlePrice.SetActive(true);
				MMUIHelper.FindDeepChild<UILabel>(btn_sell, "Label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_96");
				sellNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_96");
				// onClick is assigned rather than added, so each refresh replaces the previous
				// handler instead of stacking them.
				UIEventListener.Get (btn_sell).onClick = SellCurNum;
			}
			else
			{
				label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_103");
				singlePrice.SetActive(false);
				sellNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_95");
				MMUIHelper.FindDeepChild<UILabel>(btn_sell, "Label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_95");
				// Random boxes roll from a drop group; other usable items go through
				// JewelDropManager by item ID.
				if(thisItemInfo.ThisItemType==ItemType.RandomBox)
				{
				UIEventListener.Get (btn_sell).onClick = UseRandomCurNum;
				}
				else
				{
					UIEventListener.Get (btn_sell).onClick = UseCurNum;
				}
			}
		}
		
		private void SellCurNum(GameObject button)
		{
			User.Me.CurHero.RemoveItem (thisItemInfo, curNum);
			// Gold shown is the unit price times the quantity; for example, price 25 for 4 items
			// gives 100.
			int addGold = (int)thisItemInfo.SellPrice * curNum;
			MessageHelper.ShowShortMessage (
				MMUIHelper.BuildString (
				       LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_44"),
				       LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_47")," x" ,addGold));
			// The count is read after removal: at zero the window hides, and otherwise it
			// refreshes back to a quantity of 1.
			if (User.Me.CurHero.ItemInfoList [thisItemInfo] == 0) {
				gameObject.SetActive (false);
			} else {
				RefreshUI();
			}
		}

		private void UseRandomCurNum(GameObject button)
		{
			List<CommonRewardData> randomRewards = new List<CommonRewardData> ();
			// One independent roll per item used, each from the group named by UsedValue. The
			// rewards are granted and shown before the items are removed.
			for (int i = 0; i < curNum; i++) {
				CommonRewardData thisReward = Singleton<EDDropManager>.Instance.GetRandomDropInGroup((int)thisItemInfo.UsedValue);
				randomRewards.Add(thisReward);
			}
			RewardHelper.GetReward (randomRewards, RewardSourceType.FromItem);
		
			//显示奖励列表	
			RewardHelper.ShowCommonRewardPopup (randomRewards);
			User.Me.CurHero.RemoveItem (thisItemInfo, curNum);
			if (User.Me.CurHero.ItemInfoList [thisItemInfo] == 0) {
				gameObject.SetActive (false);
			} else {
				RefreshUI();
			}
		}

		private void UseCurNum(GameObject button)
		{
			List<CommonRewardData> randomRewards = new List<CommonRewardData> ();
			for (int i = 0; i < curNum; i++) {
				// Each box returns a list of rewards; the lists are flattened into one so that a
				// single popup shows everything.
				List<CommonRewardData> thisRewards = Singleton<JewelDropManager>.Instance.UseJewelBox(thisItemInfo.ID);
			
				foreach (var thisReward in thisRewards) {
					randomRewards.Add(thisReward);
				}
			}
				
			RewardHelper.GetReward (randomRewards, RewardSourceType.FromItem);
		
			//显示奖励列表
			RewardHelper.ShowCommonRewardPopup (randomRewards);
			User.Me.CurHero.RemoveItem (thisItemInfo, curNum);
			if (User.Me.CurHero.ItemInfoList [thisItemInfo] == 0) {
				gameObject.SetActive (false);
			} else {
				RefreshUI();
			}
		}
	}

}

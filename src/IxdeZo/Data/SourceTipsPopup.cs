/*
 * A popup for one item showing its icon, frame, name and owned count above a list of source
 * entries. OnWindowOpen takes ItemInfo and CanBuy from the hashtable and then calls RefreshUI.
 * RefreshUI rebuilds tipsPanel from scratch each time: a pet-drawing entry, a secret entry and,
 * when buying is allowed, a diamond purchase entry, with the backgrounds resized to fit.
 * OnInitialize listens on the "Data" channel so that "BuyFeed" messages rebuild the view while it
 * is shown, and OnDestroy removes that listener. LoadContent must have cached the widgets before
 * any refresh.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using System;
using IxdeZo.UI;

namespace IxdeZo.Data
{
    public class SourceTipsPopup : MMUIBaseWindow
	{
		private GameObject btn_close;
		private UIWidget Bg;
		private UISprite item_bg;
		private UISprite frame;
		private UILabel label_name;
        private UILabel label_num;
		private UIWidget contentBg;
		private Transform tipsPanel;
		
		private ItemInfo thisItem;
		
		public GameObject tips;
		public GameObject buy_tips;

		private bool canBuy = false;

		public override void LoadContent ()
		{
			btn_close = MMUIHelper.FindDeepChild (gameObject, "btn_close").gameObject;
			item_bg = MMUIHelper.FindDeepChild<UISprite> (gameObject, "item_bg");
			frame = MMUIHelper.FindDeepChild<UISprite> (gameObject, "frame");
			contentBg = MMUIHelper.FindDeepChild<UIWidget> (gameObject, "contentBg");
			tipsPanel = MMUIHelper.FindDeepChild (gameObject, "tipsPanel");
			label_name = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_name");
		    label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
			Bg = MMUIHelper.FindDeepChild<UIWidget> (gameObject, "Bg");
		}

		
		/// <summary>
		/// The type string is the message channel; OnDestroy removes the listener only from "Data",
		/// which is the channel OnInitialize passes.
		/// </summary>
		public  void Register(string type)
		{
			MessageManager.Instance.AddListener (new MessageDelegate (EventHandler), type);
		}
		
		public void EventHandler(string key, Hashtable hash)
		{
			// An inactive window skips the update; it is rebuilt anyway on its next open, because
			// OnWindowOpen calls RefreshUI.
			if (this.gameObject.activeSelf) {    //如果窗口正在显示,就需要更新数据
				switch (key) {
				case "BuyFeed":
					RefreshUI ();
					break;
				}
			}
			
		}
		
		public override void OnInitialize ()
		{
			base.OnInitialize ();
			Register ("Data");
			UIEventListener.Get (btn_close).onClick = delegate(GameObject go) {
				MMUIManager.Instance.CloseWindow ("SourceTipsPopup");
			};
		}
		
		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			// canBuy is reset on every open so that an earlier CanBuy does not carry over;
			// thisItem, however, keeps its old value if the hashtable lacks ItemInfo.
			canBuy = false;
			if(hash.Contains("ItemInfo"))
			{
				thisItem = hash["ItemInfo"] as ItemInfo;
				
			}
			if(hash.Contains("CanBuy"))
			{
				// The unboxing cast throws InvalidCastException if the value is not a boxed bool.
				canBuy = (bool)hash["CanBuy"];
			}
			RefreshUI ();
		}

		public override void OnDestroy ()
		{
			MessageManager.Instance.RemoveListener (new MessageDelegate (EventHandler), "Data");
			base.OnDestroy ();
		}
		
		public void RefreshUI ()
		{
			// Old entries are cleared first so that repeated refreshes do not stack duplicate
			// entries.
			MMUIHelper.DestroyAllChildren (tipsPanel);
				
			GameObject petTips = GameObject.Instantiate (tips) as GameObject;
			// The reference is replaced with AddPrefab's return value. The y offsets 117, 36 and
			// -45 stack the entries downward.
			petTips=RewardHelper.AddPrefab (tipsPanel, petTips, Vector3.one, new Vector3 (0, 117, 0));
			petTips.GetComponent<PetTipsItemUI>().SetThisPetSource(PetSourceType.PetDrawing);
			
			
			GameObject secretTips = GameObject.Instantiate (tips) as GameObject;
			secretTips=RewardHelper.AddPrefab (tipsPanel, secretTips, Vector3.one, new Vector3 (0, 36, 0));
			secretTips.GetComponent<PetTipsItemUI>().SetThisPetSource(PetSourceType.Secret);

			// thisItem must be set by this point; these lines dereference it.
			item_bg.spriteName = ItemUIUtil.GetItemSpriteName(thisItem);
			frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisItem);
			label_name.text = thisItem.LocalName;
		    label_num.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_105",
                ItemManager.Instance.GetItemNumById(thisItem.ID));
			
			if(canBuy){
			GameObject diamond = GameObject.Instantiate (buy_tips) as GameObject;
			diamond=RewardHelper.AddPrefab (tipsPanel, diamond, Vector3.one, new Vector3 (0, -45, 0));
			diamond.GetComponent<SourceDiamondUI>().SetDiamond(thisItem);
				// The buy entry adds 70 to both heights: 410 becomes 480 and 215 becomes 285.
				Bg.height = 480;
				contentBg.height = 285;
			}else
			{
				Bg.height = 410;
				contentBg.height = 215;
			}
		}
		
		
		
	}
}

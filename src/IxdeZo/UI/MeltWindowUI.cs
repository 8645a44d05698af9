/*
 * Runs the melt and make window, which switches between a melt page and a make page. The melt page
 * lists at most six equips from the hero's bag, ordered by EquipPointComparer, and melts them all
 * at once. The make page hands three saved offers to its MakeEquipItemUI slots and can regenerate
 * them while the daily build refreshes allow. LoadContent finds the child objects that
 * OnInitialize then wires to handlers and to the "Data" message channel. Each open picks a page,
 * remembers which window to return to, and rebuilds both pages and the currency labels.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class MeltWindowUI:MMUIBaseWindow
	{
		//UI
		private GameObject btn_meltPage;
		private GameObject btn_makePage;
		private GameObject page_melt;
		private GameObject page_make;
		private GameObject btn_startMelt;
		private GameObject btn_back;
		private UILabel label_meltValue;
		
		private GameObject des_noMeltEquip;
		private Transform equipList;
		
		/// <summary>
		/// The three make slots, bound to posId 1, 2 and 3 in SetMakePageData and
		/// RefreshMakeEquipList.
		/// </summary>
		private MakeEquipItemUI makeEquipItem1;
		private MakeEquipItemUI makeEquipItem2;
		private MakeEquipItemUI makeEquipItem3;
		private GameObject btn_refreshEquipToMake;
		private UILabel label_refreshPrice;
		private UILabel label_buildLeftTime;
		
				
		[SerializeField]
		private GameObject equipPrefab;
		
		/// <summary>
		/// The equips currently laid out on the melt page, which is exactly the set MeltTheseEquip
		/// melts.
		/// </summary>
		List<EquipInfo> meltEquipList = new List<EquipInfo> ();
		/// <summary>
		/// One position per melt slot, in two rows of three, matching the six-equip cap in
		/// CreateEquipToMelt.
		/// </summary>
		private Vector3[] meltEquipPos = new Vector3[] {
			new Vector3 (-166, 69, 0),
			new Vector3 (0, 69, 0),
			new Vector3 (166, 69, 0),
			new Vector3 (-166, -81, 0),
			new Vector3 (0, -81, 0),
			new Vector3 (166, -81, 0),
		};
		/// <summary>
		/// Either "Melt" or "Make"; it is null until the first SelectPage, so the first selection
		/// is never skipped.
		/// </summary>
		private string curPage;
		
		/// <summary>
		/// 前面的窗口
		/// </summary>
		private string fromWindowKey;
		
		public void Register(string type)
		{
			// OnDestroy removes a new delegate for the same method and target, which compares
			// equal to this one, so the listener added here is the one removed.
			Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), type);
		}
		
		public void Obsolete()
		{
		}
		
		public void EventHandler(string key, Hashtable hash)
		{
			// Messages that arrive while the window is hidden are dropped, and OnWindowOpen
			// rebuilds everything anyway.
			if(gameObject.activeSelf){
				if(key == "Melt"){
					RefreshWindowUI();
				}
				if(key == "ChangeEquip"){
					CreateEquipToMelt();
				}
			}
		}
		
		public override void LoadContent()
		{
			base.LoadContent ();
			page_melt = MMUIHelper.FindDeepChild(this.gameObject,"meltPage").gameObject;
			page_make = MMUIHelper.FindDeepChild(this.gameObject,"makePage").gameObject;
			btn_startMelt = MMUIHelper.FindDeepChild(this.page_melt,"btn_startMelt").gameObject;
			var topButton = MMUIHelper.FindDeepChild(this.gameObject,"topButton").gameObject;
			btn_makePage = MMUIHelper.FindDeepChild(topButton,"btn_make").gameObject;
			btn_meltPage = MMUIHelper.FindDeepChild(topButton,"btn_melt").gameObject;
			
			var bottomButton = MMUIHelper.FindDeepChild(this.gameObject,"bottomButton").gameObject;
			btn_back = MMUIHelper.FindDeepChild(bottomButton,"btn_back").gameObject;
			label_meltValue = MMUIHelper.FindDeepChild<UILabel>(bottomButton,"valueLabel");
			
			equipList = MMUIHelper.FindDeepChild(this.gameObject , "equipList");
			des_noMeltEquip = MMUIHelper.FindDeepChild(this.page_melt , "des_noEquip").gameObject;
			
			makeEquipItem1 = MMUIHelper.FindDeepChild<MakeEquipItemUI>(page_make , "makeEquip1");
			makeEquipItem2 = MMUIHelper.FindDeepChild<MakeEquipItemUI>(page_make , "makeEquip2");
			makeEquipItem3 = MMUIHelper.FindDeepChild<MakeEquipItemUI>(page_make , "makeEquip3");
			btn_refreshEquipToMake = MMUIHelper.FindDeepChild(page_make , "btn_refresh").gameObject;
			
			label_refreshPrice = MMUIHelper.FindDeepChild<UILabel>(btn_refreshEquipToMake , "valueLabel");
			label_buildLeftTime = MMUIHelper.FindDeepChild<UILabel>(this.gameObject , "label_buildLeftTime");
		}
		
		public override void OnInitialize ()
		{
			base.OnInitialize ();
			
			UIEventListener.Get(btn_makePage).onClick = SelectPage;
			UIEventListener.Get(btn_meltPage).onClick = SelectPage;
			
			UIEventListener.Get(btn_refreshEquipToMake).onClick = RefreshMakeEquipList;
			
			UIEventListener.Get(btn_startMelt).onClick = MeltTheseEquip;
			UIEventListener.Get(btn_back).onClick = BackToLastWindow;
			Register("Data");
		}
		
		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			//传参数
			if(hash.ContainsKey("SelectPage")){
				// A value other than "Melt" or "Make" leaves the current page as it is.
				var somePage = hash["SelectPage"] as string;
				if(somePage == "Melt"){
					SelectPage(btn_meltPage);
				}else if(somePage == "Make"){
					SelectPage(btn_makePage);
				}
			}else{
				SelectPage(btn_meltPage);
			}
			
			//需要从哪个页面过来并返回
			if(hash.ContainsKey("From")){
				fromWindowKey = hash["From"] as string;
			}else{
				// Without a From entry, the back button returns to BagWindow.
				fromWindowKey = "Bag";
			}
							
			// Rebuilt here because SelectPage does nothing when the requested page is already
			// current, which happens when the window reopens on the same page.
			CreateEquipToMelt();
			RefreshWindowUI();
			
			SetMakePageData();
		}

		public override void OnDestroy ()
		{
			Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(EventHandler), "Data");
			base.OnDestroy ();
		}
		
		
		private void RefreshWindowUI()
		{
			label_meltValue.text = User.Me.CurHero.MeltValue.ToString();
			label_buildLeftTime.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_77","[52DBFDFF]" + Singleton<DailyDataManager>.Instance.LeftBuildTime.ToString() + "[-]");
			// Price of the next build refresh, looked up for the current BuildTime_Num; a price of
			// zero or less shows the LOCAL_CS_TEXT_OLD_108 text instead of a number.
			int buldPrice = (int)Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.Build,(int)(Singleton<DailyDataManager>.Instance.BuildTime_Num));
			if (buldPrice <= 0 ){
				label_refreshPrice.text = LocalizationHelper.FormatString ("LOCAL_CS_TEXT_OLD_108");
			}else{
				label_refreshPrice.text = buldPrice.ToString();
			}
		}
		
		private void SelectPage(GameObject button)
		{
			// Any button other than btn_meltPage selects the make page.
			if(button == btn_meltPage){
				if(curPage == "Melt"){
					return;
				}
				curPage = "Melt";
				SetButtonState(btn_meltPage,true);
				SetButtonState(btn_makePage,false);
				page_melt.SetActive(true);
				page_make.SetActive(false);
				CreateEquipToMelt();
			}else{
				if(curPage == "Make"){
					return;
				}
				curPage = "Make";
				SetButtonState(btn_meltPage,false);
				SetButtonState(btn_makePage,true);
				page_melt.SetActive(false);
				page_make.SetActive(true);
				SetMakePageData();
			}
		}
		
		private void CreateEquipToMelt()
		{
			meltEquipList.Clear();
			MMUIHelper.DestroyAllChildren(equipList);
			
			// Caps the page at six equips, one per meltEquipPos entry; with nine equips in the
			// bag, only the first six after sorting are shown and melted.
			int bagCount = Mathf.Min(6 , User.Me.CurHero.BagEquipList.Count);
			if (bagCount == 0) {
				des_noMeltEquip.SetActive(true);
				return;
			}
			des_noMeltEquip.SetActive(false);
			
			// Sorts the hero's own bag list in place, so the bag's order changes as well.
			User.Me.CurHero.BagEquipList.Sort (new EquipPointComparer ());
			for (int i = 0; i < bagCount; i++) {
				CreateEquipToPosition (User.Me.CurHero.BagEquipList[i] , i);
				meltEquipList.Add(User.Me.CurHero.BagEquipList[i]);
			}
		}
		
		private void CreateEquipToPosition(EquipInfo equipInfo, int posId)
		{
			var equipItem = GameObject.Instantiate (equipPrefab) as GameObject;
			equipItem.transform.SetParent (equipList);
			equipItem.transform.localScale = Vector3.one;
			equipItem.transform.localRotation = Quaternion.identity;
			equipItem.transform.localPosition = meltEquipPos[posId];
			
			equipItem.GetComponent<EquipItemUI>().SetEquipItemInfo(equipInfo);
			equipItem.GetComponent<EquipItemUI>().SetDepth(20);
		}

		private void MeltTheseEquip(GameObject button)
		{
			// An empty melt page only shows a message.
			if(meltEquipList.Count == 0){
				MessageHelper.ShowShortMessage (LocalizationHelper.FormatString ("LOCAL_TEXT_CS_500"));
				return;
			}
			// If any listed equip is new, the player is asked first: yes melts them, and no opens
			// HeroDetailWindow and melts nothing.
			bool needShowHeroWindow = false;
			foreach (var equip in meltEquipList) {
				if(equip.IsNew){
					needShowHeroWindow = true;
					break;
				}
			}
			Action yesAction = ()=>{
				// MeltSomeEquip returns the melted equips, and each gets a popup line, followed by
				// one coloured line with the total from GetTotalMeltValue.
				var meltList = Singleton<EquipManager>.Instance.MeltSomeEquip(meltEquipList);
				int totalMeltValue = Singleton<EquipManager>.Instance.GetTotalMeltValue(meltEquipList);
				var textList = new List<string>();
				foreach (var equip in meltList) {
					textList.Add(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_44") + " " + equip.LocalName);
				}
				var finalText = MMUIHelper.BuildString ("[FCBF1CFF]",LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_44")," ",LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_45")," x",totalMeltValue,"[-]");
				textList.Add(finalText);
				Singleton<MMUIManager>.Instance.OpenWindow("ShortPopUpWindow",MMUIHelper.Hash("MessageList",textList));
				// Refills the melt page from what remains in the bag.
				CreateEquipToMelt();
			};
			
			if(needShowHeroWindow){
				Action noAction = ()=>{
					Singleton<MMUIManager>.Instance.OpenWindow("HeroDetailWindow");
				};
				MessageHelper.ShowNormalMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_501"),yesAction,noAction);
			}else{
				yesAction.Invoke();
			}
		}
		
		public void SetMakePageData()
		{
			// Slots 1 to 3 read indexes 1 to 3 of the hero's saved offer and cost lists; a slot
			// generates its own offer when the saved equip is null.
			MakeEquipInfo e = new MakeEquipInfo(User.Me.CurHero.MakeEquipList[1],(int)User.Me.CurHero.MakeEquipMeltCost[1],500);
			makeEquipItem1.SetEquipToMake(e,1);
			
            MakeEquipInfo e3 = new MakeEquipInfo(User.Me.CurHero.MakeEquipList[2], (int)User.Me.CurHero.MakeEquipMeltCost[2], 500);
            makeEquipItem2.SetEquipToMake(e3, 2);
			
			MakeEquipInfo e2 = new MakeEquipInfo(User.Me.CurHero.MakeEquipList[3],(int)User.Me.CurHero.MakeEquipMeltCost[3],500);
			makeEquipItem3.SetEquipToMake(e2,3);
		}

		private void RefreshMakeEquipList(GameObject button)
		{
			// Does nothing when no refresh is available; otherwise all three slots get new equips,
			// the build count rises by one, and the labels are redrawn to show the next price.
			if(Singleton<DailyDataManager>.Instance.IsRefreshTimeAvailable(PurchaseTimesType.Build)){
				MakeEquipInfo e = Singleton<EquipManager>.Instance.CreateEquipToMake(1);
				makeEquipItem1.SetEquipToMake(e,1);
				
				MakeEquipInfo e3 = Singleton<EquipManager>.Instance.CreateEquipToMake(2);
				makeEquipItem2.SetEquipToMake(e3,2);
				
				MakeEquipInfo e2 = Singleton<EquipManager>.Instance.CreateEquipToMake(3);
				makeEquipItem3.SetEquipToMake(e2,3);
				
				Singleton<DailyDataManager>.Instance.BuildTime_Num += 1;
				RefreshWindowUI();
			}
		}
		
		private void BackToLastWindow(GameObject button)
		{
			// Hides this window before opening the previous one; any From value other than "Bag"
			// leads to CastleWindow.
			gameObject.SetActive(false);
			if(fromWindowKey == "Bag"){
				Singleton<MMUIManager>.Instance.OpenWindow("BagWindow");
			}else{
				Singleton<MMUIManager>.Instance.OpenWindow("CastleWindow");
			}
		}
		
		private void SetButtonState(GameObject button,bool isSelect)
		{
			if(isSelect){
				// A selected tab gets the first sprite and white text; an unselected one gets the
				// second sprite and a fixed softer text colour.
				button.GetComponent<UISprite>().spriteName = "beibao_button_1";
				button.GetComponent<UIButton>().normalSprite = "beibao_button_1";
				button.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
			}else{
				button.GetComponent<UISprite>().spriteName = "beibao_button_2";
				button.GetComponent<UIButton>().normalSprite = "beibao_button_2";
				button.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(134/255f,158/255f,202/255f);
			}
		}
	}
}

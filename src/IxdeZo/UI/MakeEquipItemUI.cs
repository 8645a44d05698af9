/*
 * Shows one craftable equipment slot and crafts it for melt value. SetEquipToMake binds a
 * MakeEquipInfo and a slot number. If the info carries no equip, it first generates one through
 * EquipManager. RefreshUI then fills the labels, attribute rows, discount badge and jewel panel
 * from that equip. Clicking the icon opens EquipDetailPopup for whatever equip is bound at click
 * time, and clicking the make button spends the cost, moves the equip into the hero's bag and
 * rebinds the slot to a newly generated one. SetEquipToMake must run before either button is used,
 * since both read the bound equip.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class MakeEquipItemUI:MonoBehaviour
	{
		private UISprite eIcon;
		private UISprite eFrame;
		private UILabel eName;
		private UILabel eLevel;
		private UILabel ePoint;
		private UILabel meltCostValue;
		
		private GameObject btn_startMake;
		private GameObject isNew;
		private Transform baseAttriParent;
		private Transform colorAttriParent;
		private GameObject discount_spr;
		private JewelPanelHelper jewelPanel;
		
		[SerializeField]
		private GameObject baseAttriPrefab;
		[SerializeField]
		private GameObject colorAttriPrefab;
		
		/// <summary>
		/// The slot's current offer: the info holds the melt cost and ThisEquipToMake is the equip
		/// it wraps; SetEquipToMake replaces both together.
		/// </summary>
		private MakeEquipInfo ThisEquipToMakeInfo = null;
		private EquipInfo ThisEquipToMake = null;
		/// <summary>
		/// Slot number passed to CreateEquipToMake whenever this slot needs a new equip;
		/// MeltWindowUI uses 1, 2 and 3.
		/// </summary>
		private int posId;
		
		/// <summary>
		/// Local positions for base attribute rows, taken in list order, giving room for three base
		/// attributes.
		/// </summary>
		private Vector3[] baseAttriPos = new Vector3[] {
			new Vector3(-69,69,0),
			new Vector3(-69,38,0),
			new Vector3(-69,7,0),
		};
		
		/// <summary>
		/// Local positions for colour attribute rows, four slots, filled the same way.
		/// </summary>
		private Vector3[] colorAttriPos = new Vector3[] {
			new Vector3(-69,-31,0),
			new Vector3(-69,-63,0),
			new Vector3(-69,-95,0),
			new Vector3(-69,-127,0),
		};
				
		private void Awake()
		{
			// Must come before the listener below, which needs eIcon to have been found.
			LoadContent();
			// The lambda reads ThisEquipToMake when clicked rather than now, so it always shows
			// the currently bound equip.
			UIEventListener.Get(eIcon.gameObject).onClick = (go) => {
				Singleton<MMUIManager>.Instance.OpenWindow("EquipDetailPopup",MMUIHelper.Hash("FromWindow","Store","EquipInfo",ThisEquipToMake));
			};
		}
		
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
	
		}
		
		public void SetEquipToMake(MakeEquipInfo equipToMake , int id)
		{
			ThisEquipToMakeInfo = equipToMake;
			this.posId = id;
			// With no equip the slot has no offer yet, so the whole info, cost included, is
			// replaced by one generated for this slot.
			if(ThisEquipToMakeInfo.EquipToMake == null){
				ThisEquipToMakeInfo = Singleton<EquipManager>.Instance.CreateEquipToMake(posId);
			}
			ThisEquipToMake = ThisEquipToMakeInfo.EquipToMake;
			// Assigning onClick rather than adding to it keeps a single handler however often the
			// slot is rebound.
			UIEventListener.Get(btn_startMake).onClick = MakeThisEquip;
			RefreshUI();
		}
		
		private void RefreshUI()
		{
			//初始化装备内容
			eIcon.spriteName = EquipUIUtil.GetEquipSpriteName(ThisEquipToMake);
            // Also set as the button's normal sprite so its state changes fall back to this icon
            // rather than an earlier one.
            eIcon.GetComponent<UIButton>().normalSprite = EquipUIUtil.GetEquipSpriteName(ThisEquipToMake);
            eFrame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(ThisEquipToMake);
			eName.text = ThisEquipToMake.LocalName;
			eLevel.text = "Lv" +  ThisEquipToMake.DisplayLevel;
			ePoint.text = ThisEquipToMake.Point.ToString("0");
			meltCostValue.text = ThisEquipToMakeInfo.MeltValueCost.ToString();

			CreateAttriUI();
			
			if(ThisEquipToMake.IsNew){
				isNew.SetActive(true);
			}else{
				isNew.SetActive(false);
			}
			// The badge follows the 铁匠铺打折 activity, and its label is filled only while that
			// activity is on.
			discount_spr.SetActive(Singleton<EDActivityManager>.Instance.CheckActivityModel(ActivityModel.铁匠铺打折));
			if(Singleton<EDActivityManager>.Instance.CheckActivityModel(ActivityModel.铁匠铺打折)){
				// Para1 is multiplied by ten before formatting, so a Para1 of 0.5 is shown as 5.
				MMUIHelper.FindDeepChild<UILabel>(discount_spr,"Label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_76",((Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.铁匠铺打折).Para1.ToFloat())*10).ToString());
			}

			jewelPanel.SetJewels(ThisEquipToMake.JewelNum);
		}
		
		private void LoadContent()
		{
			eIcon = MMUIHelper.FindDeepChild<UISprite>(this.gameObject,"eIcon");
			eFrame = MMUIHelper.FindDeepChild<UISprite>(eIcon.gameObject,"frame");
			eName = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"eName");
			eLevel = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"eLevel");
			ePoint = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"label_ePoint");
			meltCostValue = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"label_meltValue");
			
			btn_startMake = MMUIHelper.FindDeepChild(this.gameObject,"btn_startMake").gameObject;
			
			isNew = MMUIHelper.FindDeepChild(this.gameObject,"isNew").gameObject;
			baseAttriParent = MMUIHelper.FindDeepChild(this.gameObject,"baseAttri");
			colorAttriParent = MMUIHelper.FindDeepChild(this.gameObject,"colorAttri");
			
			discount_spr = MMUIHelper.FindDeepChild(this.gameObject,"discount_spr").gameObject;
			
			jewelPanel = MMUIHelper.FindDeepChild<JewelPanelHelper>(this.gameObject,"jewelPanel");
		}
		
		private void CreateAttriUI()
		{
			var baseAttriList = ThisEquipToMake.BaseAttribute.GetNonEmptyAttriList ();
			int baseAttriPosId = 0;
			// Both parents are emptied first so that rebinding the slot replaces the rows instead
			// of stacking new ones on top.
			MMUIHelper.DestroyAllChildren(baseAttriParent);
			MMUIHelper.DestroyAllChildren(colorAttriParent);
			foreach (var kvPair in baseAttriList) {
				var atr = kvPair.Key;
				var atrValue = kvPair.Value;
				var baseAttriItem = GameObject.Instantiate (baseAttriPrefab) as GameObject;
				baseAttriItem.transform.SetParent (baseAttriParent);
				baseAttriItem.transform.localScale = Vector3.one;
				baseAttriItem.transform.localRotation = Quaternion.identity;
				baseAttriItem.transform.localPosition = baseAttriPos[baseAttriPosId];
				
				baseAttriItem.GetComponent<BaseAttriUI>().SetAttri(atr, atrValue);
				baseAttriItem.GetComponent<BaseAttriUI>().SetDepth(25);
				
				baseAttriPosId ++;
			}
			
			var colorAttriList = ThisEquipToMake.ColorAttribute.GetNonEmptyAttriList ();
			// The same counter is reused for colour rows and restarts at the first colour slot.
			baseAttriPosId = 0;
			foreach (var kvPair in colorAttriList) {
				var atr = kvPair.Key;
				var atrValue = kvPair.Value;
				var colorAttriItem = GameObject.Instantiate (colorAttriPrefab) as GameObject;
				colorAttriItem.transform.SetParent (colorAttriParent);
				colorAttriItem.transform.localScale = Vector3.one;
				colorAttriItem.transform.localRotation = Quaternion.identity;
				colorAttriItem.transform.localPosition = colorAttriPos[baseAttriPosId];
				
				colorAttriItem.GetComponent<ColorAttriUI>().SetAttri(atr, atrValue);
				colorAttriItem.GetComponent<ColorAttriUI>().SetDepth(25);
				
				baseAttriPosId ++;
			}
		}
		
		private void MakeThisEquip (GameObject button)
		{
			// Nothing is spent or granted unless the hero's melt value covers the whole cost;
			// equality is enough, so 300 against a cost of 300 leaves 0.
			if(User.Me.CurHero.MeltValue >= ThisEquipToMakeInfo.MeltValueCost){
				User.Me.CurHero.MeltValue -= ThisEquipToMakeInfo.MeltValueCost;
				//统计熔炼值消费
				IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.Melten,ThisEquipToMakeInfo.MeltValueCost,User.Me.CurHero.MeltValue,IxviVexDataLog.ConsumeChangeType.MakeEquip);	
				User.Me.CurHero.ForceAddEquipToBag(ThisEquipToMake,RewardSourceType.Make);
				MessageHelper.ShowShortMessage (LocalizationHelper.FormatString ("LOCAL_TEXT_CS_499"));
				// Rebinding to a new equip for the same posId also redraws the slot with the new
				// price.
				var newMake = Singleton<EquipManager>.Instance.CreateEquipToMake(posId);
				SetEquipToMake(newMake , posId);
				Singleton<MessageManager>.Instance.CastEvent("Data","BuildAEquip");
			}else{
				MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_42"));
			}
		}
		
	}
}

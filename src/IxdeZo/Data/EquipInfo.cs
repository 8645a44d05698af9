/*
 * Holds one equipment item at runtime. It is built either from a table row (EquipData) or from
 * saved data plus the owning hero. In the saved case, the static fields come from the base entry
 * with the same ID in EquipManager's list for that hero type, and the saved level, color, equipped
 * flag and color attributes are layered on top. Scores, jewel slots, display level and melt value
 * are read from the EquipManager, JewelManager, NewLogicManager and LocalData singletons.
 * Equipping, unequipping, selling and melting move the item into or out of the current hero's bag
 * list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;
using IxdeZo.Data;

namespace IxdeZo.Data
{
	/// <summary>
	/// Sorts by Point in descending order because b is compared to a. For example, items with
	/// points 30 and 50 sort as 50, then 30.
	/// </summary>
	public class EquipPointComparer : IComparer<EquipInfo> {
		public EquipPointComparer(){}
		public int Compare(EquipInfo a, EquipInfo b) {
			return b.Point.CompareTo(a.Point);
		}
	}
	
	[LuaCallCSharp(GenFlag.No)]
	[Hotfix(HotfixFlag.Stateless)]
	public class EquipInfo:IComparable<EquipInfo> {
		/// <summary>
		/// Builds an item from table data only: EquipColor stays at its default and colorAttribute
		/// and Owner stay unset. CreateColorAttribute is what fills in the color part.
		/// </summary>
		public EquipInfo(EquipData equipData)
		{
			baseAttribute = new SLAttribute(equipData);
			Description = equipData.Description;
			EquipDesTag = equipData.EquipDesTag;
			QualityLevel = equipData.QualityLevel;
			ID = equipData.ID;
			Name = equipData.Name;
			EquipNameTag = equipData.EquipNameTag;
			SellPrice = equipData.SellPrice;
			// Enum.Parse throws ArgumentException when the text matches no member name of the
			// enum.
			EquipPosition =(EquipPos) System.Enum.Parse(typeof(EquipPos),equipData.EquipPosition);
			MatchedType =(MatchedHeroType) System.Enum.Parse(typeof(MatchedHeroType),equipData.MatchedType);
		}
		
		public EquipInfo(EquipSaveData esData, HeroInfo owner)
		{
			// The base list is chosen by the owner's hero type, so the saved ID has to exist in
			// that hero's list.
			EquipInfo baseInfo = Singleton<EquipManager> .Instance.GetBaseEquipList(owner.HeroType).Find(delegate (EquipInfo equip) {
				return equip.ID == esData.ID;
			});
			baseAttribute = baseInfo.BaseAttribute;
			ID = baseInfo.ID;
			Name = baseInfo.Name;
			EquipNameTag = baseInfo.EquipNameTag;
			Description = baseInfo.Description;
			EquipDesTag = baseInfo.EquipDesTag;
			EquipPosition = baseInfo.EquipPosition;
			MatchedType = baseInfo.MatchedType;
			SellPrice = baseInfo.SellPrice;
			// The level comes from the save, not the base entry, so a loaded item can differ in
			// level from its table row.
			QualityLevel = esData.CurLevel;
			IsEquiped = esData.IsEquiped;
			EquipColor = (EquipColor)System.Enum.Parse(typeof(EquipColor), esData.ColorName);
			colorAttribute = esData.GetColorAttri();
			Owner = owner;
		}

		/// <summary>
		/// Writes the same five fields that the save constructor reads back. Everything else is
		/// restored from the base list on load.
		/// </summary>
		public EquipSaveData GetSaveData()
		{
			EquipSaveData esData = new EquipSaveData();
			esData.ID = ID;
			esData.CurLevel = QualityLevel;
			esData.IsEquiped = IsEquiped;
			// Stores the enum name, which the save constructor turns back into the enum with
			// Enum.Parse.
			esData.ColorName = EquipColor.ToString();
			esData.SetColorAttriSaveData(colorAttribute);
			return esData;
		}
		
		/// <summary>
		/// Arguments are reversed so that sorting gives descending scores. Here the score is
		/// computed from FinalAttribute through GetPoint(SLAttribute), whereas Point uses
		/// GetPoint(this).
		/// </summary>
		public int CompareTo(EquipInfo equip) {
			return Singleton<EquipManager>.Instance.GetPoint(equip.FinalAttribute).CompareTo(Singleton<EquipManager>.Instance.GetPoint(FinalAttribute));
		}
		
		public EquipInfo GetCopy()
		{
			// Makes a shallow copy, so reference-type fields are shared with the original rather
			// than cloned.
			return (EquipInfo)MemberwiseClone();
		}
		
		private SLAttribute baseAttribute;
		public SLAttribute BaseAttribute
		{
			get{return baseAttribute;}
			set{baseAttribute = value;}
		}
		
		public int ID { get; private set; }
		
		public string Name { get; private set; }
		
		public string Description { get; private set; }
		
		public EquipPos EquipPosition { get; private set; }
		
		public int QualityLevel { get; private set; }
		
		/// <summary>
		/// Needs a LocalData row whose QualityLevel equals this level exactly, and returns 0 when
		/// none matches.
		/// </summary>
		public int JewelNum
		{
			get{
				EquipDisplayLevel equipDisplayLevel = MonoSingleton<LocalData>.Instance.EquipDisplayData.Find(
					delegate(EquipDisplayLevel t) {
						return t.QualityLevel == QualityLevel;
					});
				
				if(equipDisplayLevel!=null)
					return equipDisplayLevel.JewelNum;
				else return 0;
			}
		}
		
		/// <summary>
		/// Only weapons can report a super jewel. The scan uses JewelManager.EquipJewelDic, which
		/// is keyed by equipment position rather than by this particular item.
		/// </summary>
		public bool HasContainSuperJewel {
			get{
				if(EquipPosition != EquipPos.Weapon)
					return false;
				
				foreach(KeyValuePair<ObscuredInt,JewelBaseInfo> pair in Singleton<JewelManager>.Instance.EquipJewelDic[EquipPosition])
				{
					if(pair.Value!=null&&pair.Value.ThisJewelType == JewelType.Super)
					{
						return true;
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Counts the slots whose jewel is null. For example, three slots with one filled gives 2.
		/// </summary>
		public int HasAvailableJewelNum {
			get
			{
				int jewelNum=0;
				foreach(KeyValuePair<ObscuredInt,JewelBaseInfo> pair in Singleton<JewelManager>.Instance.EquipJewelDic[EquipPosition])
				{
					if(pair.Value==null)
					{
						jewelNum+=1;
					}
				}
				return jewelNum;
			}
		}
		
		/// <summary>
		/// A weapon can also use super jewel stock, but only when no super jewel is mounted yet.
		/// For example, a weapon with one empty slot, 0 normal and 2 super jewels, and no super
		/// mounted, returns true. Other positions need normal stock.
		/// </summary>
		public bool IsJewelAvailable {
			get
			{
				if(EquipPosition==EquipPos.Weapon)
				{
					int amount=0;
					amount += Singleton<NewLogicManager>.Instance.AvailableNormalJewelNum;
					if(!HasContainSuperJewel){
						amount+=Singleton<NewLogicManager>.Instance.AvailableSuperJewelNum;
					}
					return HasAvailableJewelNum>0&&amount>0;
				}
				else{
					return HasAvailableJewelNum>0 && Singleton<NewLogicManager>.Instance.AvailableNormalJewelNum>0 ;
				}
			}
		}
		
		public int DisplayLevel {
			get {
				// Snaps the level with GetClosestLevel first, unlike JewelNum. LocalData must then
				// contain a row for the snapped level.
				int level = Singleton <EquipManager>.Instance.GetClosestLevel(QualityLevel);
				return MonoSingleton<LocalData>.Instance.EquipDisplayData.Find(delegate(EquipDisplayLevel t) { return t.QualityLevel == level; }).DisplayLevel;
			}
		}
		
		public MatchedHeroType MatchedType { get; private set; }
		
		public int SellPrice { get; private set; }
		
		
		/// <summary>
		/// 装备名称。
		/// </summary>
		public string EquipNameTag;
		
		public string LocalName {
			get
			{
				return LocalizationHelper.FormatString (EquipNameTag);
			}
		}
		
		/// <summary>
		/// 装备描述。
		/// </summary>
		public string EquipDesTag;
		
		public string LocalDes {
			get
			{
				return LocalizationHelper.FormatString (EquipDesTag);
			}
		}
		
		/// <summary>
		/// An item counts as new when it fits the current hero and either that slot is empty or the
		/// item beats the equipped one by at least 20 points. For example, 75 against 55 gives
		/// true, and 74 against 55 gives false.
		/// </summary>
		public bool IsNew {
			get
			{
				if (!MatchCurHero) {
					return false;
				}
				else {
					EquipInfo oldEquip = User.Me.CurHero.EquipedList[EquipPosition];
					if (oldEquip == null) {
						return true;
					}
					else {
						return Point - oldEquip.Point >= 20;
					}
				}
			}
		}
		
		public bool MatchCurHero {
			// The enum names are compared as strings, so a MatchedHeroType member has to be named
			// exactly like the hero type to match. NONE matches every hero.
			get{ return MatchedType == MatchedHeroType.NONE || MatchedType.ToString() == User.Me.CurHero.HeroType.ToString(); }
		}

		private FLAttribute colorAttribute;
		public FLAttribute ColorAttribute {
			get {
				return colorAttribute;
			}
			set {
				colorAttribute = value;
			}
		}
		
		public EquipColor EquipColor { get; private set; }
		
		public int MeltValue {
			get {
				// The melt reward depends only on the item's color.
				return Singleton<EquipManager>.Instance.EquipColorMeltDic[EquipColor];
			}
		}
		
		public bool IsEquiped { get; private set; }
		
		
		public HeroInfo Owner { get; private set; }
		
		public int Point {
			get{
				return Singleton<EquipManager>.Instance.GetPoint(this);
			}
		}
		
		
		/// <summary>
		/// When Owner is unset, the first read binds it permanently to the current hero. The color
		/// attributes are converted for that hero type and then added to the base attributes.
		/// </summary>
		public SLAttribute FinalAttribute {
			get {
				if (Owner == null) {
					Owner = User.Me.CurHero;
				}
				return baseAttribute + colorAttribute.GetSLAttri(Owner.HeroType);
			}
		}

		/// <summary>
		/// Each rolled value is the ColorAttriDic base value for this QualityLevel multiplied by a
		/// fresh random ratio for the color. White adds nothing. Green rolls the main attribute.
		/// Blue also rolls one attribute picked from the main attribute and Stamina. Purple adds
		/// Stamina on top of that, and Gold adds a third pick. The main attribute comes from the
		/// current hero, not from Owner.
		/// </summary>
		public void CreateColorAttribute(EquipColor equipColor) {
			this.EquipColor = equipColor;
			var qualityBaseAttributeDic = Singleton<EquipManager>.Instance.ColorAttriDic[QualityLevel];
			colorAttribute = FLAttribute.Empty();
			var mainAttri = User.Me.CurHero.GetMainAttri();
			List<FLAttri> attriList = new List<FLAttri>();
			attriList.Add(mainAttri);
			attriList.Add(FLAttri.Stamina);
			var secondAttri = FLAttri.Strength;
			switch (equipColor) {
			case EquipColor.White:
				break;
			case EquipColor.Green:
				colorAttribute.SetAttriValue(mainAttri, qualityBaseAttributeDic.GetAttriValue(mainAttri) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				break;
			case EquipColor.Blue:
				colorAttribute.SetAttriValue(mainAttri, qualityBaseAttributeDic.GetAttriValue(mainAttri) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				secondAttri = AttributeHelper.GetRandomAttri(attriList);
				colorAttribute.SetAttriValue(secondAttri, qualityBaseAttributeDic.GetAttriValue(secondAttri) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				break;
			case EquipColor.Purple:
				colorAttribute.SetAttriValue(mainAttri, qualityBaseAttributeDic.GetAttriValue(mainAttri) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				secondAttri = AttributeHelper.GetRandomAttri(attriList);
				colorAttribute.SetAttriValue(secondAttri, qualityBaseAttributeDic.GetAttriValue(secondAttri) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				colorAttribute.SetAttriValue(FLAttri.Stamina, qualityBaseAttributeDic.GetAttriValue(FLAttri.Stamina) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				break;
			case EquipColor.Gold:
				colorAttribute.SetAttriValue(mainAttri, qualityBaseAttributeDic.GetAttriValue(mainAttri) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				secondAttri = AttributeHelper.GetRandomAttri(attriList);
				colorAttribute.SetAttriValue(secondAttri, qualityBaseAttributeDic.GetAttriValue(secondAttri) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				colorAttribute.SetAttriValue(FLAttri.Stamina, qualityBaseAttributeDic.GetAttriValue(FLAttri.Stamina) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				// Adds the second pick to the candidate list, so the third pick is drawn from the
				// main attribute, Stamina and the second pick.
				attriList.Add(secondAttri);
				var thirdAttri = AttributeHelper.GetRandomAttri(attriList);
				colorAttribute.SetAttriValue(thirdAttri, qualityBaseAttributeDic.GetAttriValue(thirdAttri) * Singleton<EquipManager>.Instance.GetRandomRatio(equipColor));
				break;
			}
		}


		/// <summary>
		/// Only sets the flag and takes the item out of the bag. It does not place the item in
		/// EquipedList.
		/// </summary>
		public void OnEquiped()
		{
			IsEquiped = true;
			HeroInfo heroInfo = User.Me.CurHero;
			if(heroInfo.BagEquipList.Contains(this))
			{
				heroInfo.BagEquipList.Remove(this);
			}
		}

		public void OnGetOff()
		{
			IsEquiped = false;
			HeroInfo heroInfo = User.Me.CurHero;
			// The Contains check keeps repeated calls from adding the item to the bag twice.
			if(!heroInfo.BagEquipList.Contains(this))
			{
				heroInfo.BagEquipList.Add(this);
			}
		}

		/// <summary>
		/// Only items in the bag can be sold. After OnEquiped an item is no longer in the bag, so
		/// calling this on an equipped item does nothing.
		/// </summary>
		public void Sell() {
			HeroInfo heroInfo = User.Me.CurHero;
			if (heroInfo.BagEquipList.Contains(this)) {
				heroInfo.Gold += SellPrice;
				heroInfo.BagEquipList.Remove(this);
			}
		}

		/// <summary>
		/// Works like Sell, but credits the hero's melt value instead of gold.
		/// </summary>
		public void Melten() {
			HeroInfo heroInfo = User.Me.CurHero;
			if (heroInfo.BagEquipList.Contains(this)) {
				heroInfo.MeltValue += MeltValue;
				heroInfo.BagEquipList.Remove(this);
			}
		}
	}
}

/*
 * Serializable records hold equipment configuration: base values for color attributes per level,
 * display levels and jewel counts, per-color ratios and melt values, and crafting recipes.
 * MakeEquipDataInfo and MakeEquipInfo are runtime forms exposed to Lua. They work out the crafted
 * item's level and a scaled melt cost from the current hero and any active activity.
 */
using System;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class ColorAttriData
    {
        public int QualityLevel;

        public float Strength;

        public float Agility;

        public float Intelligence;

        public float Spirit;

        public float Stamina;

        public float Luck;
    }

    [Serializable]
    public class EquipDisplayLevel
    {
        public int QualityLevel;
        public int DisplayLevel;
        public int JewelNum;
    }

    [Serializable]
    public class ColorRelateData
    {
        public string ColorType;

        public float RatioValue;

        public float NewEquipChance;

        public int MeltValue;
    }



    [Serializable]
    public class MakeEquipData
    {
        public int ID;
        public int MeltValue;
        public string Color;
        public int ExtraLevel;
        public float Chance;

        public int DiamondPrice;
    }

	[LuaCallCSharp(GenFlag.No)]
	public class MakeEquipDataInfo
	{
		public MakeEquipDataInfo(int id, int meltCost, EquipColor color, int extraLv, float chance, int diamondPrice)
		{
			ID = id;
			MeltValueCost = meltCost;
			MakeColor = color;
			ExtraLv = extraLv;
			Chance = chance;
			DiamondPrice = diamondPrice;
		}
		
		public int ID;
		public int MeltValueCost;
		public EquipColor MakeColor;
		public int ExtraLv;
		/// <summary>
		/// Takes the larger of the drop level of the stage matching CurMaxStage and the hero level
		/// rounded down to a multiple of 5, then adds ExtraLv. For example, hero level 23 gives 20;
		/// with drop level 18 and ExtraLv 2 the result is 22.
		/// </summary>
		public int FinalLevel {
			get {
				int level = Math.Max (Singleton <StageManager>.Instance.StageInfoList.Find (delegate(StageInfo t) {
					return t.ID == (int)User.Me.CurHero.CurMaxStage;
				}).EDropLevel, (int)User.Me.CurHero.CurLevel / 5 * 5);
				return level + ExtraLv;
			}
		}
		public float Chance;
		public int DiamondPrice;
	}

	[LuaCallCSharp(GenFlag.No)]
	public class MakeEquipInfo
	{
		public EquipInfo EquipToMake;

		int meltValueCost;

		public int MeltValueCost {
			get {
				var cost =  meltValueCost;
				float ratio = 0.2f;
				// Integer division means the ratio grows by 0.1 only for each full five quality
				// levels. For example, level 17 gives 3 steps, a ratio of 0.5, and a cost of 500
				// from 1000. The ratio is capped at 1.
				ratio += (EquipToMake.QualityLevel / 5) * 0.1f;
				ratio = ratio > 1 ? 1 : ratio;
				cost = (int)(cost * ratio);

				// While this activity model is active, the cost is multiplied by the activity's
				// Para1 read as a float, and the result is truncated to an int.
				if (Singleton <EDActivityManager>.Instance.CheckActivityModel(ActivityModel.铁匠铺打折)) {
					return (int)(cost * Singleton <EDActivityManager>.Instance.GetActivity(ActivityModel.铁匠铺打折).Para1.ToFloat());
				}

				return cost;
			}
		}

		public int DiamondPrice;

		public MakeEquipInfo(EquipInfo equip, int cost, int diamondPrice = 500)
		{
			EquipToMake = equip;
			meltValueCost = cost;
			DiamondPrice = diamondPrice;
		}
	}

}

/*
 * Turns monster skill table rows into MonsterSkillInfo objects keyed by skill ID.
 * MonsterSkillManager.InitLocalData converts each MonsterSkillData row once and parses its string
 * enum fields. Callers can clone an entry with GetCopy and give the clone a level, and SkillValue
 * and SkillFixDamage grow linearly from that level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Data
{
	public class MonsterSkillInfo : DataInterface.ISkillData
	{
		public string LocalNameTag;
		public string LocalSummaryTag;

		public MonsterSkillInfo(MonsterSkillData mSkillData)
		{
			SkillName = mSkillData.SkillName;
			// Enum.Parse throws if the table string names no RoleSkillEffect or SkillType member,
			// so a bad row stops initialisation.
			SkillEffect = (RoleSkillEffect)System.Enum.Parse(typeof(RoleSkillEffect), mSkillData.RoleSkillEffect);
			SkillType = (SkillType)System.Enum.Parse(typeof(SkillType), mSkillData.SkillType);
			SkillID = mSkillData.ID;
			SkillCD = mSkillData.CD;
			SkillLastTime = mSkillData.LastTime;
			SkillBaseValue = mSkillData.SkillBaseValue;
			SkillGrowValue = mSkillData.SkillDeltaValue;
			SkillDes = mSkillData.SkillDescribe;
			Summary = mSkillData.Summary;
			FixedDamage = mSkillData.FixedDamage;
			GrowDamage = mSkillData.GrowDamage;
			LocalNameTag = mSkillData.LocalNameTag;
			LocalSummaryTag = mSkillData.LocalSummaryTag;
		}

		public string SkillName { get; private set; }
		public SkillType SkillType { get; private set; }
		public RoleSkillEffect SkillEffect { get; private set; }
		public int SkillID { get; private set; }
		public float SkillCD { get; private set; }
		public float SkillLastTime { get; private set; }

		public float SkillValue
		{
			// Growth is linear from level 1: a base of 10 and a grow of 2 at level 3 gives 10 + 2
			// × 2 = 14. SkillLevel stays 0 until SetLevel runs, which gives the base minus one
			// grow step.
			get { return SkillBaseValue + (SkillLevel - 1) * SkillGrowValue; }
		}

		public float SkillFixDamage
		{
			// Uses the same level formula as SkillValue, applied to the fixed and growing damage
			// columns.
			get { return FixedDamage + (SkillLevel - 1) * GrowDamage; }
		}

		public float SkillBaseValue { get; private set; }

		public float SkillGrowValue { get; private set; }
		public string SkillDes { get; private set; }
		public string Summary { get; private set; }
		public float FixedDamage { get; private set; }
		public float GrowDamage { get; private set; }

		public string LocalName
		{
			get { return LocalizationHelper.FormatString(LocalNameTag); }
		}

		public string LocalSummary
		{
			get { return LocalizationHelper.FormatString(LocalSummaryTag); }
		}

		public int SkillLevel { get; private set; }

		public MonsterSkillInfo GetCopy()
		{
			// MemberwiseClone makes a shallow copy, so calling SetLevel on the copy leaves the
			// dictionary entry's level untouched.
			return (MonsterSkillInfo)this.MemberwiseClone();
		}

		public void SetLevel(int level)
		{
			SkillLevel = level;
		}
	}

	[System.Serializable]
	public class MonsterSkillData
	{
		public int ID;
		public string MSkillType;
		public string SkillName;
		public string LocalNameTag;
		public string SkillType;
		public string SkillDescribe;
		public string LocalSummaryTag;
		public string RoleSkillEffect;
		public float SkillBaseValue;
		public float LastTime;
		public float CD;
		public float SkillDeltaValue;
		public float FixedDamage;
		public float GrowDamage;
		public string Summary;
	}

	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	[XLua.Hotfix]
	public class MonsterSkillManager : Singleton<MonsterSkillManager>
	{
		public Dictionary<int, MonsterSkillInfo> MSkillDic = new Dictionary<int, MonsterSkillInfo>();

		[SingletonDataAttribute("Init")]
		public override void InitLocalData()
		{
			MonoSingleton<LocalData>.Instance.MonsterSkillDataList.ForEach(mSkillData =>
			{
				// Dictionary.Add throws on a repeated ID, so skill IDs in the table must be
				// unique.
				MSkillDic.Add(mSkillData.ID, new MonsterSkillInfo(mSkillData));
			});
		}
	}
}

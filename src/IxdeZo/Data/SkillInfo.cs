/*
 * Holds one hero skill: its fixed settings plus the player's progress on it (level, whether it is
 * selected, and its slot). One constructor builds it from a SkillData row and parses that row's
 * enum strings. The other rebuilds it from save data by copying the matching template in
 * SkillManager.AllSkillList and then restoring the saved level and selection. The level drives
 * CurrentValue and CurFixDamage in a straight line. LevelUp, Reset and CanLevelUp move honour
 * between the current hero and the skill, using CommonData.SkillLevelUpDic as the cost of each
 * level. GetSaveData writes exactly the three values the save-data constructor reads back.
 */
using System;
using IxdeZo.DataInterface;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
	/// <summary>
	/// 技能
	/// </summary>
	[Hotfix(HotfixFlag.Stateless)]
	[LuaCallCSharp(GenFlag.No)]
	public class SkillInfo : ISkillData
	{
		/// <summary>
		/// Builds a fresh level-1, unselected skill from a config row. SkillSlotId and
		/// IsUnlockAvailable keep their defaults, 0 and false.
		/// </summary>
		public SkillInfo(SkillData skillData)
		{
			this.Id = skillData.ID;
			this.SkillName = skillData.SkillName;
			this.SkillDescribe = skillData.SkillDescribe;
			this.SkillBaseValue = skillData.SkillBaseValue;
			this.LocalNameTag = skillData.LocalNameTag;
			this.LocalDesTag = skillData.LocalDesTag;

			this.CD = skillData.CD;
			this.LastTime = skillData.LastTime;
			this.SkillDeltaValue = skillData.SkillDeltaValue;
			this.UnlockHonourNum = skillData.UnlockHonour;
			this.FixedDamage = skillData.FixedDamage;
			this.GrowDamage = skillData.GrowDamage;

			// Enum.Parse matches member names case-sensitively and throws if a config string names
			// no member of the enum, so the same rule holds for HeroType and RoleSkillEffect
			// below.
			SkillType = (SkillType)Enum.Parse(typeof(SkillType), skillData.SkillType);
			SkillHeroType = (HeroType)Enum.Parse(typeof(HeroType), skillData.HeroType);

			isSelect = false;
			CurrentLevel = 1;

			RoleSkillType = (RoleSkillEffect)Enum.Parse(typeof(RoleSkillEffect), skillData.RoleSkillType);
			NeedUpgradeLevel = skillData.NeedUpgradeLevel;
			LastSkillId = skillData.LastSkillId;

			SkillRank = skillData.SkillRank;
		}

		public SkillInfo(SkillSaveData skillSaveData)
		{
            var skillSaveDataObj = skillSaveData;
		    // If no template has the saved ID, Find returns null and GetCopy throws. Every fixed
		    // setting is taken from the template, so later config changes reach loaded skills.
		    var skillData = Singleton<SkillManager>.Instance.AllSkillList.Find(skill => skill.Id == skillSaveDataObj.ID).GetCopy();

		    this.Id = skillData.Id;
		    this.SkillName = skillData.SkillName;
		    this.SkillDescribe = skillData.SkillDescribe;
		    this.SkillBaseValue = skillData.SkillBaseValue;
		    this.LocalNameTag = skillData.LocalNameTag;
		    this.LocalDesTag = skillData.LocalDesTag;
		    this.FixedDamage = skillData.FixedDamage;
		    this.GrowDamage = skillData.GrowDamage;

		    this.CD = skillData.CD;
		    this.LastTime = skillData.LastTime;
		    this.SkillDeltaValue = skillData.SkillDeltaValue;
		    this.UnlockHonourNum = skillData.UnlockHonourNum;

		    SkillType = skillData.SkillType;
		    SkillHeroType = skillData.SkillHeroType;
		    RoleSkillType = skillData.RoleSkillType;
		    this.NeedUpgradeLevel = skillData.NeedUpgradeLevel;
		    this.LastSkillId = skillData.LastSkillId;
		    this.SkillRank = skillData.SkillRank;

		    // Only selection and level come from the save. SkillSlotId stays 0 rather than being
		    // restored.
		    this.isSelect = skillSaveDataObj.IsSelect;
		    CurrentLevel = skillSaveDataObj.CurrentLevel;
		}

		SkillType skillType;
		public SkillType SkillType
		{
			get { return skillType; }
			private set { skillType = value; }
		}

	    /// <summary>
	    /// These members expose the skill through ISkillData. SkillValue and SkillFixDamage return
	    /// the level-scaled values, not the base config numbers.
	    /// </summary>
	    public int SkillID { get { return this.Id; } }

	    public float SkillCD { get { return this.CD; } }

	    public float SkillLastTime { get { return this.LastTime; } }

	    public float SkillValue{get{return (float)this.CurrentValue;}}

	    public RoleSkillEffect SkillEffect { get { return this.RoleSkillType; } }

	    public float SkillFixDamage {get { return CurFixDamage; }}

        string skillName;

	    /// <summary>
		/// 本地化的技能名称
		/// </summary>
		public string SkillName
		{
			get { return skillName; }
			private set { skillName = value; }
		}

        string skillDescribe;
		/// <summary>
		/// 本地化的技能描述
		/// </summary>
		public string SkillDescribe
		{
			get { return skillDescribe; }
			private set { skillDescribe = value; }
		}

	    int id;
		/// <summary>
		/// id
		/// </summary>
		public int Id
		{
			get { return id; }
			private set { id = value; }
		}

        float skillBaseValue;
		/// <summary>
		/// 基础参数
		/// </summary>
		public float SkillBaseValue
		{
			get { return skillBaseValue; }
			private set { skillBaseValue = value; }
		}

        float cd;
		/// <summary>
		/// 冷却时间
		/// </summary>
		public float CD
		{
			get { return cd; }
			private set { cd = value; }
		}

        float lastTime;

		/// <summary>
		/// 持续时间
		/// </summary>
		public float LastTime
		{
			get { return lastTime; }
			private set { lastTime = value; }
		}

	    HeroType skillHeroType;
		/// <summary>
		/// 所属英雄
		/// </summary>
		public HeroType SkillHeroType
		{
			get { return skillHeroType; }
			private set { skillHeroType = value; }
		}

	    float skillDeltaValue;
		/// <summary>
		/// 每等级升级参数的变化量
		/// </summary>
		public float SkillDeltaValue
		{
			get { return skillDeltaValue; }
			private set { skillDeltaValue = value; }
		}

	    int unlockHonourNum;
		/// <summary>
		/// 解锁所需荣誉值 (老的解锁方式)
		/// </summary>
		public int UnlockHonourNum
		{
			get { return unlockHonourNum; }
			private set { unlockHonourNum = value; }
		}

	    bool isUnlockAvailable;
		/// <summary>
		/// 是否可以解锁给,默认为不能解锁给共通解锁判定使用(相当于暂时否决)
		/// </summary>
		public bool IsUnlockAvailable
		{
			get { return isUnlockAvailable; }
			private set { isUnlockAvailable = value; }
		}

	    RoleSkillEffect roleSkillType;
		/// <summary>
		/// 角色技能类型(角色技能相关)
		/// </summary>
		public RoleSkillEffect RoleSkillType
		{
			get { return roleSkillType; }
			private set { roleSkillType = value; }
		}

	    float fixedDamage;
		/// <summary>
		/// 技能固定伤害
		/// </summary>
		public float FixedDamage
		{
			get { return fixedDamage; }
			private set { fixedDamage = value; }
		}

	    float growDamage;
		/// <summary>
		/// 技能固定伤害成长
		/// </summary>
		public float GrowDamage
		{
			get { return growDamage; }
			private set { growDamage = value; }
		}

		public string LocalNameTag;

		public string LocalDesTag;

		/// <summary>
		/// 本地化的技能名称
		/// </summary>
		public string LocalName
		{
			get { return LocalizationHelper.FormatString(LocalNameTag); }
		}

		/// <summary>
		/// 本地化的技能描述
		/// </summary>
		public string LocalDes
		{
			// "00%" multiplies by 100 and pads to two digits, so 0.05 shows as "05%" and 0.15 as
			// "15%". The damage is rounded to a whole number.
			get { return LocalizationHelper.FormatString(LocalDesTag, CurrentValue.ToString("00%"), CurFixDamage.ToString("0")); }
		}

	    ObscuredInt currentLevel;
		/// <summary>
		/// 当前等级
		/// </summary>
		public ObscuredInt CurrentLevel
		{
			get { return currentLevel; }
			private set { currentLevel = value; }
		}

	    bool isSelect;
		/// <summary>
		/// 是否被选中配置
		/// </summary>
		public bool IsSelect
		{
			get { return isSelect; }
			set { isSelect = value; }
		}

        /// <summary>
        /// Stays 0 until Select or CancelSelect sets it.
        /// </summary>
        int skillSlotId;
		/// <summary>
		/// 分配的技能栏的ID {0, 1, 2}, 取消选择后为-1
		/// </summary>
		public int  SkillSlotId
		{
			get { return skillSlotId; }
			set { skillSlotId = value; }
		}

		/// <summary>
		/// 当前等级的系数
		/// </summary>
		public ObscuredFloat CurrentValue
		{
			// Level 1 yields the base value. For example, base 0.1, delta 0.02 and level 3 give
			// 0.1 + 2 × 0.02 = 0.14.
			get { return SkillBaseValue + ((int)CurrentLevel - 1) * SkillDeltaValue; }
		}

		/// <summary>
		/// 当前固定伤害
		/// </summary>
		public ObscuredFloat CurFixDamage
		{
			// Same linear rule as CurrentValue: fixed 50, growth 10 and level 4 give 50 + 3 × 10 =
			// 80.
			get { return FixedDamage + ((int)CurrentLevel - 1) * GrowDamage; }
		}

		/// <summary>
		/// 是否可以升级
		/// </summary>
		public bool CanLevelUp
		{
			get
			{
				// SkillLevelUpDic is keyed by the level being left, so this is the cost of going
				// from CurrentLevel to the next level. It is compared with spendable
				// CurrentHonour, not TotalHonour.
				return (int)User.Me.CurHero.CurrentHonour >=
				       Singleton<CommonData>.Instance.SkillLevelUpDic[CurrentLevel];
			}
		}

		/// <summary>
		/// 是否可以解锁
		/// </summary>
		public bool CanUnlock
		{
			get
			{
				// Both branches apply the same honour and upgrade-level test. A skill with a
				// prerequisite also needs that skill to be in the current hero's SkillList.
				if (LastSkillId == 0)
				{
					return (int)User.Me.CurHero.TotalHonour >= UnlockHonourNum && Singleton<UpgradeManager>.Instance.currentLevel >= NeedUpgradeLevel;
				}
				else
				{
					var skill = User.Me.CurHero.SkillList.Find(t => t.Id == LastSkillId);
					if (skill == null) { return false; }

					return (int)User.Me.CurHero.TotalHonour >= UnlockHonourNum && Singleton<UpgradeManager>.Instance.currentLevel >= NeedUpgradeLevel;
				}
			}
		}

		/// <summary>
		/// 是否已达到主角的等级
		/// </summary>
		public bool IsOverHeroLevel
		{
			// True once the skill level has reached or passed the hero's CurLevel.
			get { return (int)CurrentLevel >= User.Me.CurHero.CurLevel; }
		}

	    int needUpgradeLevel;
		/// <summary>
		/// 解锁所需镖局等级需求
		/// </summary>
		public int NeedUpgradeLevel
		{
			get { return needUpgradeLevel; }
			private set { needUpgradeLevel = value; }
		}

	    int lastSkillId;
		/// <summary>
		/// 前置技能 (没有则值为0)
		/// </summary>
		public int LastSkillId
		{
			get { return lastSkillId; }
			private set { lastSkillId = value; }
		}

	    int skillRank;
		/// <summary>
		/// 技能重要性从1-5 字符串为□标记
		/// </summary>
		public int SkillRank
		{
			get { return skillRank; }
			private set { skillRank = value; }
		}

		/// <summary>
		/// 获取浅拷贝数据
		/// </summary>
		/// <returns></returns>
		public SkillInfo GetCopy()
		{
			// A shallow member copy, so reference fields such as the tag strings are shared with
			// the source.
			return (SkillInfo)this.MemberwiseClone();
		}

		/// <summary>
		/// Only ID, level and selection are stored. Everything else is rebuilt from the template
		/// when the save is loaded, and the slot is not kept.
		/// </summary>
		public SkillSaveData GetSaveData()
		{
			var saveData = new SkillSaveData();
			saveData.ID = Id;
			saveData.CurrentLevel = CurrentLevel;
			saveData.IsSelect = this.isSelect;
			return saveData;
		}

		/// <summary>
		/// 升级
		/// </summary>
		public void LevelUp()
		{
			// 减去用于升级的荣誉值
			User.Me.CurHero.CurrentHonour -= Singleton<CommonData>.Instance.SkillLevelUpDic[CurrentLevel];
			// The cost is deducted before the increment, so it is looked up at the old level,
			// matching CanLevelUp. No affordability test is made here.
			CurrentLevel++;

			// Events are cast and data saved only after the level has changed, so listeners and
			// the save see the new level.
			Singleton<MessageManager>.Instance.CastEvent("Data", null, CurrentLevel, "Skill_LevelUp");
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Skill");

			// Persists at once. Reset, Unlock and SetLevel do not save.
			User.Me.CurHero.SaveSkillData();
		}

		/// <summary>
		/// 解锁
		/// </summary>
		public void Unlock()
		{
			// Returns the skill to level 1 and unselected without spending any honour. The cost
			// test lives in CanUnlock.
			isSelect = false;
			CurrentLevel = 1;
		}


		/// <summary>
		/// 重置
		/// </summary>
		public void Reset()
		{
			// Refunds exactly what LevelUp took. From level 3 the refund is SkillLevelUpDic[1] +
			// SkillLevelUpDic[2]. The refund must be computed before the level is reset.
			User.Me.CurHero.CurrentHonour += GetTotalHonourNum(CurrentLevel);
			CurrentLevel = 1;
		}

		/// <summary>
		/// 选择技能
		/// </summary>
		public void Select(int slotId)
		{
			isSelect = true;
			SkillSlotId = slotId;
		}

		/// <summary>
		/// 设置到对应等级
		/// </summary>
		public void SetLevel(int level)
		{
			// No range check is made, and no honour changes hands.
			CurrentLevel = (ObscuredInt)level;
		}

		/// <summary>
		/// 取消选择
		/// </summary>
		public void CancelSelect()
		{
			isSelect = false;
			// -1 marks no slot, since valid slots start at 0.
			SkillSlotId = -1;
		}

		/// <summary>
		/// 获取到当前总荣誉值
		/// </summary>
		public int GetTotalHonourNum(int currentLevel)
		{
			// Sums the cost of each level below currentLevel, so any value of 1 or less returns 0.
			var num = 0;
			for (int i = 1; i < currentLevel; i++)
			{
				num += Singleton<CommonData>.Instance.SkillLevelUpDic[i];
			}
			return num;
		}
	}
}

/*
 * Holds one pet's fixed stats, parsed from a PetData row, and its changing progress: star, level,
 * experience, rank, colour and assist slots. From these it derives attack, HP, fight power and
 * whether an upgrade is possible, by querying the PetManager, ItemManager and EquipManager
 * singletons. StarUp, RankUp, AddExp and the reborn methods spend or refund items through those
 * managers and then change this state. GetSaveData and ResolveData round-trip the progress, with
 * the assist slots stored as one JSON string.
 */
using System;
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.DataInterface;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
	[XLua.LuaCallCSharp(XLua.GenFlag.No), XLua.Hotfix(XLua.HotfixFlag.Stateless)]
	public class PetInfo : IPetData
	{
		public string PetDescribe;
		private string PetSource;
		/// <summary>
		/// Filled in the constructor from the comma-separated PetSource. An empty source splits to
		/// one empty entry, and Enum.Parse throws on it, as it does on any unknown name.
		/// </summary>
		public List<PetSourceType> PetComeFrom = new List<PetSourceType>();
		public PetQualityType ThisQuality;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat InitHp;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat InitHPDelta;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat StarHPDelta;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat InitAttack;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat InitAttackDelta;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat StarAttackDelta;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt PetRank;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ChangeFragNum;
		public string PetNameTag;
		public string PetDesTag;
		/// <summary>
		/// The constructor creates keys 1 to 4 with null values. A null value means the slot is
		/// still empty. StarUp fills the slot numbered new star minus one.
		/// </summary>
		public Dictionary<int, PetAssistAttriInfo> AssistAttriInfoSlot = new Dictionary<int, PetAssistAttriInfo>();
		public PetInfo(PetData data)
		{
			PetID = data.PetId;
			PetName = data.PetName;
			PetNameTag = data.PetNameTag;
			PetDesTag = data.PetDesTag;
			if (PetSkillList == null)
			{
				PetSkillList = new List<PetSkillInfo>();
			}
			PetSkillList.Clear();
			ColorType = 0;
			// The list ends up holding only this one skill, at index 0, which MySkillList,
			// GetSaveData and ResolveData read. If no skill id equals the pet id, Find returns
			// null and the GetCopy call throws.
			PetSkillList.Add(Singleton<PetManager>.Instance.AllPetSkillInfo.Find(t => t.PetSkillId == PetID).GetCopy());
			ThisQuality = (PetQualityType)Enum.Parse(typeof(PetQualityType), data.Quality);
			InitHp = data.InitHp;
			InitHPDelta = data.InitHPDelta;
			StarHPDelta = data.StarHPDelta;
			InitAttack = data.InitAttack;
			InitAttackDelta = data.InitAttackDelta;
			StarAttackDelta = data.StarAttackDelta;
			PetDescribe = data.PetDescribe;
			PetSource = data.PetSource;
			PetMoveType = (PetMoveType)Enum.Parse(typeof(PetMoveType), data.PetMoveType);
			string[] sources = PetSource.Split(',');
			foreach (string source in sources)
			{
				PetComeFrom.Add((PetSourceType)Enum.Parse(typeof(PetSourceType), source));
			}
			ChangeFragNum = data.ChangeFragNum;
			AssistAttriInfoSlot.Clear();
			for (int slot = 1; slot <= 4; slot++)
			{
				AssistAttriInfoSlot.Add(slot, null);
			}
		}

		public float MoveSpeed
		{
			get
			{
				return 1f;
			}
		}

		public string PetModelName
		{
			get
			{
				return "Pet_" + PetID;
			}
		}

		public int MaterialID
		{
			get
			{
				// ColorType is 0 when constructed and becomes 1 after GetGolden.
				return ColorType;
			}
		}

		public float SkillInterval
		{
			get
			{
				return 1f;
			}
		}

		public float ScaleValue
		{
			get
			{
				return 1f;
			}
		}

		public List<ISkillData> MySkillList
		{
			get
			{
				// Builds a new list on each call: the main skill first, then every filled assist
				// slot in dictionary enumeration order.
				List<ISkillData> skills = new List<ISkillData>();
				skills.Add(PetSkillList[0]);
				foreach (PetAssistAttriInfo assist in CurrentAssistAttri)
				{
					skills.Add(assist);
				}
				return skills;
			}
		}

		public float Height { get; set; }

		public float ColliderRadius { get; set; }

		public string PetName { get; private set; }

		public int PetID { get; private set; }

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CurrentStar { get; set; }

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CurrentLevel { get; set; }

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CurExp { get; set; }

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ColorType { get; private set; }

		public PetState CurrentPetState { get; set; }

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt OpenAttriNum { get; set; }

		public PetMoveType PetMoveType { get; private set; }

		public bool HasRank
		{
			get
			{
				// Reaching star 5 is also the step that fills assist slot 4.
				return CurrentStar >= 5;
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat RankAttack
		{
			get
			{
				if (Singleton<PetManager>.Instance.PetRankAttack.ContainsKey(PetID))
				{
					// The per-rank bonus from PetManager is multiplied by the rank count, for
					// example 10 × rank 3 = 30. Pets missing from the table get 0.
					return Singleton<PetManager>.Instance.PetRankAttack[PetID] * PetRank;
				}
				return 0f;
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat RankLife
		{
			get
			{
				if (Singleton<PetManager>.Instance.PetRankLife.ContainsKey(PetID))
				{
					return Singleton<PetManager>.Instance.PetRankLife[PetID] * PetRank;
				}
				return 0f;
			}
		}

		public bool IsMaxRank
		{
			get
			{
				// True only once at least one rank has been gained and PetManager reports -1 as
				// the cost of the next rank.
				return PetRank > 0 && NextRankUpNum == -1;
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat FinalAttack
		{
			get
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat attack = InitAttack;
				// Each level adds a step that grows with stars. For example, with InitAttack 100,
				// InitAttackDelta 5, StarAttackDelta 2, star 3 and level 10, the step is 5 + 2×2 =
				// 9 and the base is 100 + 10×9 = 190, before RankAttack is added.
				CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat levelDelta = InitAttackDelta + (CurrentStar - 1) * StarAttackDelta;
				attack = attack + CurrentLevel * levelDelta;
				return attack + RankAttack;
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat FinalHp
		{
			get
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat hp = InitHp;
				// Uses the same formula as FinalAttack, applied to the HP fields and RankLife.
				CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat levelDelta = InitHPDelta + (CurrentStar - 1) * StarHPDelta;
				hp = hp + CurrentLevel * levelDelta;
				return hp + RankLife;
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt FightPower
		{
			get
			{
				int power = 0;
				// Sums three parts: the powers of the filled assist slots, the skill power (the
				// same sum as PetSkillPower), and EquipManager's rating of an SLAttribute built
				// from this pet.
				foreach (KeyValuePair<int, PetAssistAttriInfo> slot in AssistAttriInfoSlot)
				{
					if (slot.Value != null)
					{
						power += slot.Value.PetAttriPower;
					}
				}
				foreach (PetSkillInfo skill in PetSkillList)
				{
					// The quality's base power is scaled by skill star plus one, for example 50 ×
					// (2 + 1) = 150. The dictionary indexer throws if the quality is missing.
					power += Singleton<PetManager>.Instance.PetPowerDic[ThisQuality] * (skill.CurrentStar + 1);
				}
				SLAttribute attribute = GetAttribute();
				power += Singleton<EquipManager>.Instance.GetPoint(attribute);
				return power;
			}
		}

		public string LocalName
		{
			get
			{
				return LocalizationHelper.FormatString(PetNameTag);
			}
		}

		public string LocalDes
		{
			get
			{
				return LocalizationHelper.FormatString(PetDesTag);
			}
		}

		public List<PetSkillInfo> PetSkillList { get; set; }

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt NextStarUnlockNum
		{
			get
			{
				return Singleton<PetManager>.Instance.GetStarUpNum(this, CurrentStar + 1);
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt NextLevelUpNum
		{
			get
			{
				// The pet's level is capped at the current hero's level. At the cap, -1 signals
				// that no further level is available.
				if (CurrentLevel >= User.Me.CurHero.CurLevel)
				{
					return -1;
				}
				return Singleton<PetManager>.Instance.GetLevelUpNum(CurrentLevel + 1);
			}
		}

		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt NextRankUpNum
		{
			get
			{
				return Singleton<PetManager>.Instance.GetRankUpNum(PetRank + 1, ThisQuality);
			}
		}

		public List<PetAssistAttriInfo> CurrentAssistAttri
		{
			get
			{
				List<PetAssistAttriInfo> assists = new List<PetAssistAttriInfo>();
				foreach (KeyValuePair<int, PetAssistAttriInfo> slot in AssistAttriInfoSlot)
				{
					if (slot.Value != null)
					{
						assists.Add(slot.Value);
					}
				}
				return assists;
			}
		}

		public bool IsPetStarAvailable
		{
			get
			{
				// The -1 check is needed because a -1 cost would otherwise pass the >= test for
				// any non-negative fragment count.
				return Singleton<PetManager>.Instance.GetPetFragNum(PetID) >= NextStarUnlockNum && NextStarUnlockNum != -1;
			}
		}

		public bool IsPetLevelAvailable
		{
			get
			{
				int ownedExp = 0;
				for (int i = 0; i < 4; i++)
				{
					// Adds up the experience held in items 30 to 33 as count × UsedValue. The
					// level thresholds are cumulative, as IsLevelUp compares them with the total
					// CurExp, so the need is the threshold minus CurExp.
					ownedExp += Singleton<ItemManager>.Instance.GetItemNumById(30 + i) * Singleton<ItemManager>.Instance.GetItemInfoByID(30 + i).UsedValue;
				}
				return ownedExp >= NextLevelUpNum - CurExp && CurrentLevel > 0 && NextLevelUpNum != -1;
			}
		}

		public bool IsPetSkillAvailable
		{
			get
			{
				return PetSkillList[0].IsSkillStarUPAble && CurrentStar > 0;
			}
		}

		public int PetSkillPower
		{
			get
			{
				int power = 0;
				foreach (PetSkillInfo skill in PetSkillList)
				{
					power += Singleton<PetManager>.Instance.PetPowerDic[ThisQuality] * (skill.CurrentStar + 1);
				}
				return power;
			}
		}

		public PetInfo GetCopy()
		{
			// MemberwiseClone copies the scalar fields, but the skill list, the slot dictionary
			// and the slot objects stay shared with the original.
			return (PetInfo)MemberwiseClone();
		}

		public SLAttribute GetAttribute()
		{
			return new SLAttribute(this);
		}

		public void GetGolden()
		{
			ColorType = 1;
		}

		public void Generate()
		{
			// With CurrentStar still 0, NextStarUnlockNum is the cost of star 1. This method
			// neither saves nor casts an event.
			Singleton<PetManager>.Instance.UsePetFragNum(PetID, NextStarUnlockNum);
			CurrentStar = 1;
			CurrentLevel = 1;
		}

		public void StarUp()
		{
			// A star below 1 means the pet is not yet owned, so creation is handed to PetManager.
			if (CurrentStar < 1)
			{
				Singleton<PetManager>.Instance.GeneratePet(this);
				return;
			}
			// The copy is taken before spending so the event can carry the previous star values.
			PetInfo before = GetCopy();
			// The cost must be read before the increment so that the fee for the star being
			// reached is charged.
			Singleton<PetManager>.Instance.UsePetFragNum(PetID, NextStarUnlockNum);
			CurrentStar++;
			// For example, going from star 2 to star 3 fills slot 2.
			AssistAttriInfoSlot[CurrentStar - 1] = Singleton<PetManager>.Instance.GetRandomAttribute(this);
			Singleton<PetManager>.Instance.SavePetData();
			Singleton<PetManager>.Instance.SavePetSlotData();
			Singleton<MessageManager>.Instance.CastEvent("Data", before, this, "PetStarUp");
		}

		public void RankUp()
		{
			// The fragment dictionary is indexed by this instance, so a missing key throws.
			if (Singleton<PetManager>.Instance.PetFragDic[this] >= NextRankUpNum)
			{
				Singleton<PetManager>.Instance.UsePetFragNum(PetID, NextRankUpNum);
				PetRank++;
				Singleton<PetManager>.Instance.SavePetData();
				Singleton<PetManager>.Instance.SavePetSlotData();
				MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_306"));
				Singleton<MessageManager>.Instance.CastEvent("Data", null, this, "PetRankUp");
			}
			else
			{
				MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_307"));
			}
		}

		public void RebornPetByItem()
		{
			// Refunds levelling experience first and then refine costs. Star, rank and skill are
			// left unchanged.
			RebornPet();
			rebornRefine();
		}

		private void rebornRefine()
		{
			int refund = 0;
			foreach (KeyValuePair<int, PetAssistAttriInfo> slot in AssistAttriInfoSlot)
			{
				if (slot.Value != null)
				{
					// Per slot, 60% of the refine count is truncated, so 7 refines return 4. The
					// total is refunded as item 24 and the slot's refine state is reset.
					refund += (int)(slot.Value.RefineTimes * 0.6f);
					slot.Value.CurrentRefineValue = 0;
					slot.Value.RefineTimes = 0;
					slot.Value.SetAttriLevel(0);
				}
			}
			if (refund > 0)
			{
				Singleton<ItemManager>.Instance.AddItemByID(24, refund, RewardSourceType.Pet);
			}
		}

		public void RebornPet()
		{
			int largeItemExp = Singleton<ItemManager>.Instance.AllItemDic[32].UsedValue;
			int smallItemExp = Singleton<ItemManager>.Instance.AllItemDic[31].UsedValue;
			// Returns 60% of CurExp as a single item type. For example, 1000 experience gives 600;
			// with item 32 worth 500 that is one item 32, and the remainder of 100 is dropped. At
			// or below one item 32's value, item 31 is used instead.
			int returnedExp = (int)(CurExp * 0.6f);
			UnityEngine.Debug.Log(CurExp.ToString());
			if (returnedExp > largeItemExp)
			{
				int largeCount = returnedExp / largeItemExp;
				if (largeCount > 0)
				{
					Singleton<ItemManager>.Instance.AddItemByID(32, largeCount, RewardSourceType.Pet);
				}
			}
			else
			{
				int smallCount = returnedExp / smallItemExp;
				if (smallCount > 0)
				{
					Singleton<ItemManager>.Instance.AddItemByID(31, smallCount, RewardSourceType.Pet);
				}
			}
			// Level and experience reset whether or not anything was refunded.
			CurrentLevel = 1;
			CurExp = 0;
		}

		public void AddExp(int num)
		{
			CurExp = CurExp + num;
			if (IsLevelUp())
			{
				// The event is cast only when at least one level was gained.
				Singleton<MessageManager>.Instance.CastEvent("Data", "PetUpOneLevel");
			}
		}

		public int GetFragNum()
		{
			// Returns the total fragments spent on stars 1 through CurrentStar, for example the
			// costs of stars 1, 2 and 3 at star 3.
			if (CurrentStar <= 0)
			{
				return 0;
			}
			int total = 0;
			for (int star = 1; star <= CurrentStar; star++)
			{
				total += Singleton<PetManager>.Instance.GetStarUpNum(this, star);
			}
			return total;
		}

		private bool IsLevelUp()
		{
			// Loops while CurExp reaches the next cumulative threshold. For example, with
			// thresholds of 100 for level 2 and 250 for level 3, a level 1 pet holding 300
			// experience reaches level 3. When the next level is unavailable (-1), CurExp is
			// clamped to the threshold of the level just reached. The -1 break at the top of the
			// loop stops the while condition from looping forever.
			int needExp = NextLevelUpNum;
			bool leveledUp = false;
			do
			{
				if (needExp == -1)
				{
					break;
				}
				if (CurExp >= needExp)
				{
					int oldLevel = CurrentLevel;
					CurrentLevel++;
					needExp = NextLevelUpNum;
					if (needExp == -1)
					{
						CurExp = Singleton<PetManager>.Instance.GetLevelUpNum(oldLevel + 1);
					}
					leveledUp = true;
				}
			}
			while (CurExp >= needExp);
			return leveledUp;
		}

		public PetSaveData GetSaveData()
		{
			PetSaveData saveData = new PetSaveData();
			saveData.PetId = PetID;
			saveData.CurrentLevel = CurrentLevel;
			saveData.CurrentStar = CurrentStar;
			saveData.CurExp = CurExp;
			saveData.PetRank = PetRank;
			saveData.ColorType = ColorType;
			saveData.PetState = CurrentPetState.ToString();
			// Only the main skill at index 0 is saved.
			saveData.PetSkillSaveData = PetSkillList[0].GetPetSkillSaveData();
			saveData.PetAssistSaveArray = GetAssistAttriSaveKey();
			return saveData;
		}

		public void ResolveData(PetSaveData data)
		{
			CurrentLevel = data.CurrentLevel;
			CurrentStar = data.CurrentStar;
			CurExp = data.CurExp;
			ColorType = data.ColorType;
			PetRank = data.PetRank;
			// The state round-trips as its enum name through ToString and Enum.Parse.
			CurrentPetState = (PetState)Enum.Parse(typeof(PetState), data.PetState);
			// Relies on the constructor having already created PetSkillList.
			PetSkillList[0].LoadSaveData(data.PetSkillSaveData);
			ResolveAssistSaveKey(data.PetAssistSaveArray);
		}

		public void FixPetLevel()
		{
			// GetLevelUpNum(CurrentLevel) is the threshold of the current level. Experience below
			// it is raised to it, and an excess runs the level-up loop.
			if (Singleton<PetManager>.Instance.GetLevelUpNum(CurrentLevel) == -1)
			{
				return;
			}
			if (CurExp < Singleton<PetManager>.Instance.GetLevelUpNum(CurrentLevel))
			{
				CurExp = Singleton<PetManager>.Instance.GetLevelUpNum(CurrentLevel);
			}
			else
			{
				IsLevelUp();
			}
		}

		private string GetAssistAttriSaveKey()
		{
			// Only filled slots are saved, without their keys. ResolveAssistSaveKey puts them back
			// into slots 1 to n in list order.
			List<PetAssistAttriSaveData> saves = new List<PetAssistAttriSaveData>();
			foreach (KeyValuePair<int, PetAssistAttriInfo> slot in AssistAttriInfoSlot)
			{
				if (slot.Value != null)
				{
					saves.Add(slot.Value.GetSaveData());
				}
			}
			return JsonHelper.Serialize(saves);
		}

		public void ResolveAssistSaveKey(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				return;
			}
			List<PetAssistAttriSaveData> saves = JsonHelper.JsonToClasses<PetAssistAttriSaveData>(key);
			for (int i = 0; i < saves.Count; i++)
			{
				PetAssistAttriInfo assist = new PetAssistAttriInfo(saves[i]);
				// The quality is assigned after construction because the save data does not carry
				// it.
				assist.thisParent = ThisQuality;
				AssistAttriInfoSlot[i + 1] = assist;
			}
		}
	}
}

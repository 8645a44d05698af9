/*
 * Builds the monster catalogue from local table rows and hands out levelled copies of its entries.
 * InitLocalData joins each MonsterData row with the MonsterAttriData row of the same ID into a
 * MonsterInfo in MonsterList. GetMonsterCopyByID and GetSecretMonsterCopyByID look an entry up by
 * ID, copy it and set the copy's level from the current stage or the secret-stage boss.
 * GetGroupIndex fills the melee and shooting group lists on first use and picks a random group
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Data
{
	/// <summary>
	/// One row of LocalData.MonsterDataList; InitLocalData pairs it by ID with a MonsterAttriData
	/// row.
	/// </summary>
	[Serializable]
	public class MonsterData
	{
		public int ID;
		public string ShowName;
		public string Title;
		public string Name;
		public bool IsBoss;
		public float MoveSpeed;
		public float AttackInterval;
		public int RoleID;
		public string ModelName;
		public int MatId;
		public string ShowModelName;
		public int MSkill1_ID;
		public int MSkill2_ID;
		public int ExSkill_ID;
		public float ShootRange;
		public float Drop_white;
		public float Drop_green;
		public float Drop_blue;
		public float Drop_purple;
		public float Drop_gold;
		public int Exp_base;
		public int Exp_grow;
		public int Gold_base;
		public int Gold_grow;
	}

	/// <summary>
	/// Attribute row from LocalData.MonsterAttriList, matched to a MonsterData row through the
	/// shared ID.
	/// </summary>
	[Serializable]
	public class MonsterAttriData
	{
		public int ID;
		public string GeniusId;
		public string GeniusLevel;
		public float PetLife;
		public float PetAttack;
		public int PetLevel1;
		public string PetAttri1;
		public string AttriLevel1;
		public float Strength;
		public float Agility;
		public float Intelligence;
		public float Spirit;
		public float Stamina;
		public float Luck;
		public string HeroType;
	}

	[XLua.Hotfix]
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public class MonsterManager : Singleton<MonsterManager>
	{
		/// <summary>
		/// Filled by InitLocalData; holds only monsters that had a matching attribute row.
		/// </summary>
		public List<MonsterInfo> MonsterList = new List<MonsterInfo>();
		/// <summary>
		/// Stays empty until GetGroupIndex first runs, which then adds the seven melee arrays below
		/// in order.
		/// </summary>
		public List<string[]> MeleeGroup = new List<string[]>();
		string[] MeleeGroup1 = new string[] { "Monster_1_1" };
		string[] MeleeGroup2 = new string[] { "Monster_2_1", "Monster_2_2" };
		string[] MeleeGroup3 = new string[] { "Monster_3_1" };
		string[] MeleeGroup4 = new string[] { "Monster_4_1" };
		string[] MeleeGroup5 = new string[] { "Monster_5_1" };
		string[] MeleeGroup6 = new string[] { "Monster_6_1" };
		string[] MeleeGroup7 = new string[] { "Monster_7_1" };
		public List<string[]> ShootGroup = new List<string[]>();
		string[] ShootGroup1 = new string[] { "Monster_1_2", "Monster_1_3" };
		string[] ShootGroup2 = new string[] { "Monster_2_3" };
		string[] ShootGroup3 = new string[] { "Monster_3_2" };
		string[] ShootGroup4 = new string[] { "Monster_4_2" };
		string[] ShootGroup5 = new string[] { "Monster_5_2" };
		string[] ShootGroup6 = new string[] { "Monster_6_2" };
		string[] ShootGroup7 = new string[] { "Monster_7_2" };


		[SingletonDataAttribute(
			"Init", new string[] { 
				"IxdeZo.Data.GeniusManager.InitLocalData",
				"IxdeZo.Data.MonsterSkillManager.InitLocalData"
			})]
		public override void InitLocalData()
		{
			foreach (var mData in MonoSingleton<LocalData>.Instance.MonsterDataList)
			{
				var mAttri = MonoSingleton<LocalData>.Instance.MonsterAttriList.Find(mAttri_ => mAttri_.ID == mData.ID);
				// A monster without attribute data is logged by ID and left out of MonsterList, so
				// later lookups by that ID find nothing.
				if (mAttri == null)
				{
					Debug.Log("未找到对应ID的属性数据" + mData.ID);
					continue;
				}
				MonsterList.Add(new MonsterInfo(mData, mAttri));
			}
		}

		public MonsterInfo GetMonsterCopyByID(int id)
		{
			// The id must be present in MonsterList, because Find yields null otherwise and
			// GetCopy cannot be called on it; the level is applied to the returned copy.
			var m = MonsterList.Find(m_ => m_.ID == id).GetCopy();
			m.SetLevel(Singleton<StageManager>.Instance.CurrentStage.MonLevel);
			return m;
		}

		public MonsterInfo GetSecretMonsterCopyByID(int id)
		{
			var m = MonsterList.Find(m_ => m_.ID == id).GetCopy();
			// Same lookup as GetMonsterCopyByID, but the level comes from the current secret
			// stage's boss level, cast to int.
			m.SetLevel((int)Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentBossLevel);
			return m;
		}

		public int GetGroupIndex()
		{
			if (MeleeGroup.Count == 0)
			{
				MeleeGroup.Add(MeleeGroup1);
				MeleeGroup.Add(MeleeGroup2);
				MeleeGroup.Add(MeleeGroup3);
				MeleeGroup.Add(MeleeGroup4);
				MeleeGroup.Add(MeleeGroup5);
				MeleeGroup.Add(MeleeGroup6);
				MeleeGroup.Add(MeleeGroup7);
			}

			if (ShootGroup.Count == 0)
			{
				ShootGroup.Add(ShootGroup1);
				ShootGroup.Add(ShootGroup2);
				ShootGroup.Add(ShootGroup3);
				ShootGroup.Add(ShootGroup4);
				ShootGroup.Add(ShootGroup5);
				ShootGroup.Add(ShootGroup6);
				ShootGroup.Add(ShootGroup7);
			}

			// Random.Range with int bounds excludes the upper bound, so this yields 0 to 6; both
			// lists hold seven groups, so the index is valid in either.
			return UnityEngine.Random.Range(0, MeleeGroup.Count);
		}



	}
}

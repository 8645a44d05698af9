/*
 * Models a pet skill. PetSkillData is the serializable config row, PetSkillInfo is the runtime
 * skill built from it, and PetSkillSaveData keeps only the id and star level for saving. The star
 * level scales the skill: FinalValue drives SkillValue and the localized description. Star
 * upgrades cost an amount that PetManager returns for the next star, checked against the count of
 * item 25.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;
using IxdeZo.Data;

namespace IxdeZo.Data
{
public class PetSkillSaveData
{
	public int PetSkillId;
	public int PetSkillStar;
}


[Serializable]
public class PetSkillData
{
	public int Id;
	public string Describe;

	public string SkillName;
	public string SkillType;

	public string DesTag;
	public string NameTag;
	public string TypeTag;

	public float InitValue;
	public float DeltaValue;
	public float CD;
	public string SkillEffect;

	public float LastTime;
}

public class PetSkillInfo : IxdeZo.DataInterface.ISkillData
{
	public  ObscuredInt PetSkillId;
	public string TheSkillType;
	public ObscuredFloat InitValue;
	public ObscuredFloat DeltaValue;
	public string DesTag;
	public string NameTag;
	public string TypeTag;

	/// <summary>
	/// SkillEffect is parsed only when the config string is non-empty; otherwise it keeps the
	/// enum's default. CurrentStar starts at 0 until SetCurrentStar or LoadSaveData sets it.
	/// </summary>
	public PetSkillInfo(PetSkillData data)
    {
		PetSkillId = data.Id;
		SkillName =  data.SkillName;
		NameTag=data.NameTag;
		DesTag=data.DesTag;
		TypeTag=data.TypeTag;
		TheSkillType =  data.SkillType;
		PetSkillDescribe = data.Describe;
		InitValue = data.InitValue;
		DeltaValue = data.DeltaValue;
		if (data.SkillEffect != string.Empty)
			SkillEffect = (RoleSkillEffect)Enum.Parse(typeof(RoleSkillEffect), data.SkillEffect);
		SkillLastTime = data.LastTime;
		CD = data.CD;
	}

	public string SkillName { get; set; }

	/// <summary>
	/// Always Passive, whatever SkillType text the config row holds.
	/// </summary>
	public IxdeZo.Data.SkillType SkillType
	{
		get
		{
			return IxdeZo.Data.SkillType.Passive;
		}
	}

	public RoleSkillEffect SkillEffect { get; private set; }

	public int SkillID{ get; set; }

	public float SkillCD{ get { return CD; } }

	public float SkillLastTime { get; private set; }

	public float SkillValue{ get { return FinalValue; } }

	public float SkillFixDamage{ get; private set; }

	public  ObscuredInt CurrentStar{ get; private set; }

    public string PetSkillDescribe { get; private set; }

	/// <summary>
	/// Three effects format LocalDes with the raw FinalValue. Every other effect shows a truncated
	/// percentage, so 0.25 becomes "25%".
	/// </summary>
	public string ShowDescribe 
	{ 
		get 
		{ 
			if (SkillEffect == RoleSkillEffect.Blink_Reporter||
				SkillEffect==RoleSkillEffect.PureMind_Rabbit||
				SkillEffect==RoleSkillEffect.Reborn_Frog)

				return string.Format(LocalDes,FinalValue.ToString());
			else
				return LocalizationHelper.FormatString(DesTag,((int)((float)FinalValue*100)).ToString()+"%");
		} 
	}

	/// <summary>
	/// 解锁下一次技能星所需碎片数量
	/// </summary>
	public ObscuredInt UnLockNextStarNum
	{
		get
		{
			return Singleton<PetManager>.Instance.GetSkillUpNum((int)CurrentStar + 1);
		}
	}

	/// <summary>
	/// 是否拥有足够的碎片解锁
	/// </summary>
	public bool IsSkillStarUPAble
	{
		get
		{
			// A cost of -1 makes the next star unavailable, whatever the count of item 25.
			if ((int)UnLockNextStarNum == -1)
				return false;

			if(Singleton<ItemManager>.Instance.GetItemNumById(25)>=UnLockNextStarNum)
				return true;

			return false;
		}
	}

	public void SkillStarUP()
	{
		CurrentStar += 1;
	}
        

	/// <summary>
	/// InitValue plus the current star times DeltaValue. For example, with 0.1, 0.05 and star 2 the
	/// result is 0.2.
	/// </summary>
	public ObscuredFloat FinalValue
	{
		get
		{
			return ( float )InitValue + ( float )( int )CurrentStar * ( float )DeltaValue;
		}
	}

	public ObscuredFloat CD { get; private set; }
	public string LocalDes
	{
		get
		{
			return LocalizationHelper.FormatString(DesTag, FinalValue);
		}

	}

	public string LocalName
	{
		get
		{
			return LocalizationHelper.FormatString(NameTag);
		}
	}

	public string LocalType
	{
		get
		{
			return LocalizationHelper.FormatString(TypeTag);
		}
	}

	/// <summary>
	/// Builds the same record as GetSaveData.
	/// </summary>
	public PetSkillSaveData GetPetSkillSaveData()
	{ 
		return new PetSkillSaveData()
		{
			PetSkillId = PetSkillId,
			PetSkillStar =CurrentStar
		};
	}

	public PetSkillSaveData GetSaveData()
	{
		return new PetSkillSaveData ()
		{
			PetSkillId = PetSkillId,
			PetSkillStar=CurrentStar
		};
	}

	/// <summary>
	/// Shallow copy. Raising the copy's star assigns its own field, so the original's star stays
	/// unchanged.
	/// </summary>
	public PetSkillInfo GetCopy()
	{
		return (PetSkillInfo)this.MemberwiseClone();
	}

	public void SetCurrentStar(int star)
	{
		CurrentStar = star;
	}

	public void LoadSaveData(PetSkillSaveData data)
	{
		CurrentStar = data.PetSkillStar;
	}
}
}

/*
 * A pet-store entry priced in PetCoin. The constructor parses the reward type and looks up the
 * matching object from the manager singletons once. SoldThisItem later wraps that object and the
 * configured amount into a single CommonRewardData, grants it and usually shows the reward popup.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using IxdeZo.Data;



public class PetStoreItemInfo:StoreItemInfo
{
	public PetStoreItemInfo(PetStoreData data)
	{
		ID = data.ID;
		Price =data.Price;
		ThisUsedItemType=UsedItemType.PetCoin;
		RewardType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType);
		Value = data.Value;
		switch (RewardType) 
		{
		case CommonRewardType.Equip:

			break;
		case CommonRewardType.GeniusFrag:
			// Genius IDs are one-based here, so RewardID 3 reads AllGeniusList[2].
			Genius = Singleton<GeniusManager>.Instance.AllGeniusList[data.RewardID-1];
			break;
		case CommonRewardType.Item:	
			Item = Singleton<ItemManager>.Instance.AllItemDic[data.RewardID];
			break;
		case CommonRewardType.Fashion:	
			Dress = Singleton<FashionManager>.Instance.GetFashionById(data.RewardID).GetCopy();
			break;
		case CommonRewardType.PetFrag:
		// Pet and PetFrag both take a copy of the same pet, looked up by RewardID directly.
		case CommonRewardType.Pet:
			Pet = Singleton<PetManager> .Instance.AllPetList[data.RewardID].GetCopy();
			break;

		}

	}


	/// <summary>
	/// Builds one reward from the type resolved in the constructor. A Pet always counts as 1, while
	/// GeniusFrag, Item and PetFrag use Value. The reward is granted, and the returned list holds
	/// just that reward.
	/// </summary>
	public override List<CommonRewardData> SoldThisItem()
	{
		List<CommonRewardData> Items=new List<CommonRewardData>();
		switch (RewardType) 
		{
		case CommonRewardType.Equip:
			TheItemReward=new CommonRewardData(CommonRewardType.Equip,Equip);
			break;
		case CommonRewardType.GeniusFrag:
			TheItemReward=new CommonRewardData(CommonRewardType.GeniusFrag,Genius,(int)Value);
			break;
		case CommonRewardType.Item:
			TheItemReward=new CommonRewardData(CommonRewardType.Item,Item,(int)Value);
			break;
		case CommonRewardType.Fashion:
			TheItemReward=new CommonRewardData(CommonRewardType.Fashion,Dress);
			break;
		case CommonRewardType.Pet:
			TheItemReward=new CommonRewardData(CommonRewardType.Pet,Pet,1);
			break;
		case CommonRewardType.PetFrag:
			TheItemReward=new CommonRewardData(CommonRewardType.PetFrag,Pet,(int)Value);
			break;
		}

		RewardHelper.GetReward(TheItemReward,RewardSourceType.Store);


		Items.Add(TheItemReward);

		// The popup is skipped only for an Equip or Fashion reward whose IsNew is set; every other
		// reward shows it.
		if(RewardType == CommonRewardType.Equip&&Equip.IsNew)
		{
		}
		else if(RewardType == CommonRewardType.Fashion&&Dress.IsNew)
		{
		}
		else
		{
			RewardHelper.ShowCommonRewardPopup(Items,0,0);	
		}
		return Items;
	}
}

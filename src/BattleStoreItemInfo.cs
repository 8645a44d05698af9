/*
 * Store entry for a guild battle shop, paid in courage essence, whose stock is capped per item.
 * The constructor copies price, amount and purchase cap from the config record and resolves the
 * reward object by reward type. SoldThisItem later wraps that object in a reward, grants it,
 * counts the purchase and may show a popup. GetSaveData and RefreshData carry only the purchase
 * count, keyed by ID, so every other value comes from the config record passed to the constructor.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;
using System.Collections.Generic;

public class BattleStoreItemInfo : StoreItemInfo
{
	public ObscuredInt PurchaseTimes;

	public BattleStoreItemInfo(GuildBattleStoreData data)
	{
		ID = data.ID;
		Price = data.Price;
		ThisUsedItemType = UsedItemType.CourageEssence;
		// Enum.Parse throws if the config string names no CommonRewardType member, and the match
		// is case-sensitive.
		RewardType = (CommonRewardType)System.Enum.Parse(typeof(CommonRewardType), data.RewardType);
		Value = data.Value;
		MaxPurchaseTimes = data.MaxPurchaseTimes;

		switch (RewardType)
		{
			case CommonRewardType.Equip:
				break;
			case CommonRewardType.GeniusFrag:
				// Genius IDs are treated as one-based here, so RewardID 3 reads list index 2,
				// while the pet list below is indexed by RewardID directly.
				Genius = Singleton<GeniusManager>.Instance.AllGeniusList[data.RewardID - 1];
				break;
			case CommonRewardType.Item:
				Item = Singleton<ItemManager>.Instance.AllItemDic[data.RewardID];
				break;
			case CommonRewardType.Fashion:
				Dress = Singleton<FashionManager>.Instance.GetFashionById(data.RewardID).GetCopy();
				break;
			case CommonRewardType.PetFrag:
			case CommonRewardType.Pet:
				Pet = Singleton<PetManager>.Instance.AllPetList[data.RewardID].GetCopy();
				break;
		}
	}

	public ObscuredInt MaxPurchaseTimes { get; private set; }

	/// <summary>
	/// With a cap of 3, the item reads sold out right after the third SoldThisItem call.
	/// </summary>
	public override ObscuredBool IsSoldOut => PurchaseTimes >= MaxPurchaseTimes;

	/// <summary>
	/// Neither the sold-out state nor the price is checked in this method, so both are left to the
	/// caller.
	/// </summary>
	public override List<CommonRewardData> SoldThisItem()
	{
		List<CommonRewardData> tmpRewards = new List<CommonRewardData>();

		switch (RewardType)
		{
			case CommonRewardType.Equip:
				TheItemReward = new CommonRewardData(CommonRewardType.Equip, Equip);
				break;
			case CommonRewardType.GeniusFrag:
				TheItemReward = new CommonRewardData(CommonRewardType.GeniusFrag, Genius, (int)Value);
				break;
			case CommonRewardType.Item:
				TheItemReward = new CommonRewardData(CommonRewardType.Item, Item, (int)Value);
				break;
			case CommonRewardType.Fashion:
				TheItemReward = new CommonRewardData(CommonRewardType.Fashion, Dress);
				break;
			case CommonRewardType.Pet:
				// A whole pet is always granted singly, whereas fragment, genius and item rewards
				// use the configured Value as the quantity.
				TheItemReward = new CommonRewardData(CommonRewardType.Pet, Pet, 1);
				break;
			case CommonRewardType.PetFrag:
				TheItemReward = new CommonRewardData(CommonRewardType.PetFrag, Pet, (int)Value);
				break;
		}
		RewardHelper.GetReward(TheItemReward, RewardSourceType.Store);

		PurchaseTimes++;

		tmpRewards.Add(TheItemReward);

		// The popup is skipped only for equipment or fashion flagged IsNew, and every other reward
		// type shows it.
		if (!(RewardType == CommonRewardType.Equip && Equip.IsNew))
		{
			if (!(RewardType == CommonRewardType.Fashion && Dress.IsNew))
			{
				RewardHelper.ShowCommonRewardPopup(tmpRewards);
			}
		}

		return tmpRewards;
	}

	/// <summary>
	/// 获取存储数据
	/// </summary>
	public GuildStoreSaveData GetSaveData()
	{
		return new GuildStoreSaveData { ID = ID, CurrentPurchaseTimes = PurchaseTimes };
	}
	/// <summary>
	/// 从存储的本地数据刷新
	/// </summary>
	public void RefreshData(GuildStoreSaveData data)
	{
		PurchaseTimes = data.CurrentPurchaseTimes;
	}
}

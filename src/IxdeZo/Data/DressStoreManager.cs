/*
 * Runs a fashion store of six slots keyed 1 to 6, each holding a random fashion for the FashionPos
 * with the same number. The stock rerolls once seven days have passed since LastRefreshTime, a
 * check made when server data arrives, or on demand when the player pays diamonds. Each reroll and
 * purchase is written to local hero data and to the server, the latter together with
 * LastRefreshTime as text. Both load paths first fill six random slots and then replace them
 * wholesale when saved entries exist, so after either load the dictionary is never empty.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{

	[XLua.Hotfix]
	[XLua.LuaCallCSharp]
	public class DressStoreManager : Singleton<DressStoreManager>
	{
		public Dictionary<int, StoreItemInfo> AllDressItemDic = new Dictionary<int, StoreItemInfo>();

		public DateTime LastRefreshTime
		{
			get;

			private set;
		}

		/// <summary>
		/// Becomes negative once NextFreshTime has already passed.
		/// </summary>
		public TimeSpan RefreshTimeSpan => NextFreshTime - MonoSingleton<ServerManager>.Instance.CurrentServerTime;

		public DateTime NextFreshTime => LastRefreshTime.AddDays(7);

		/// <summary>
		/// The price depends on today's refresh count from DailyDataManager, looked up through
		/// CommonData.
		/// </summary>
		public ObscuredInt RefreshDressStorePrice => Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.DressStore, Singleton<DailyDataManager>.Instance.DressStoreRefreshTime);

		[SingletonDataAttribute("NewHeroData")]
		public override void InitNewHeroData()
		{
			LastRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;

			RefreshDressItem();

		}

		public void ReSetHeroData()
		{
			// Rerolls the slots without touching LastRefreshTime or saving, so the weekly timer
			// keeps counting from its old value.
			GoRefreshDressItem();
		}



		[SingletonDataAttribute("InitEventListener")]
		public override void InitEventListener()
		{
			Singleton<AccountManager>.Instance.ServerDataEvent += HandleTimeRelateEvent;
		}

		private void HandleTimeRelateEvent(JsonData data)
		{
			string tmpLastRefreshTime = data["DressLastRefreshTime"].ToString();

			if (!string.IsNullOrEmpty(tmpLastRefreshTime))
			{
				// An empty string keeps the current LastRefreshTime; otherwise a stored time T
				// gives a NextFreshTime of T plus seven days, and the store rerolls here if that
				// moment has come.
				LastRefreshTime = DateTime.Parse(tmpLastRefreshTime);
			}

			if (NextFreshTime <= MonoSingleton<ServerManager>.Instance.CurrentServerTime)
			{
				RefreshDressItem();
			}
		}

		public void RefreshDressStoreByDiamond()
		{
			if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, RefreshDressStorePrice, LocalizationHelper.FormatString("LOCAL_TEXT_CS_372"), IxviVexDataLog.ConsumeChangeType.RefreshDressStore))
			{
				GoRefreshDressItem();
				Save();
			}
		}

		public void BuyFashion(StoreItemInfo item)
		{
			// Only when the cost check passes is the item granted and reported to the server; the
			// event and the save below run either way.
			if (RewardHelper.IsCostAvailable(UsedItemType.Fashion, item.Price, "purchase", IxviVexDataLog.ConsumeChangeType.Other))
			{
				var tmpRewards = item.SoldThisItem();

				Singleton<ServerDataManager>.Instance.SendStoreResult("fashionStore", UsedItemType.Fashion, item.ToString(), item.Price, tmpRewards);
			}

			Singleton<MessageManager>.Instance.CastEvent("Data", "BuyFashion");

			Save();
		}

		private void GoRefreshDressItem()
		{
			for (var i = 1; i < 7; i++)
			{
				AllDressItemDic[i] = new StoreItemInfo();
			}
			for (var i = 1; i < 7; i++)
			{
				// Slot number i doubles as the FashionPos value, so positions 1 to 6 each get
				// exactly one entry.
				var randomFashionInfo = Singleton<FashionManager>.Instance.GetRandomFashionInfo((FashionPos)i);

				AllDressItemDic[i] = new StoreItemInfo(CommonRewardType.Fashion, randomFashionInfo.GetCopy());

				AllDressItemDic[i].ID = i;

				AllDressItemDic[i].GetItemPrice();
			}

			// Listeners are told only after all six slots hold their new fashion.
			Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshFashion");
		}

		public void RefreshDressItem()
		{
			LastRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;

			GoRefreshDressItem();

			Save();
		}

		public void Save()
		{
			var savaData = new List<NormalStoreItemSaveData>();

			foreach (var tmpInfo in AllDressItemDic.Values)
			{
				savaData.Add(tmpInfo.GetStoreItemData());
			}

			// Local and server saves get the same list; the server also receives LastRefreshTime
			// as text, which the load paths read back with DateTime.Parse.
			LocalSaveDataManager.Instance.SaveHeroData("_FashionStoreList", savaData);

			Singleton<ServerDataManager>.Instance.SaveDressStoreData(savaData, LastRefreshTime.ToString());
		}

		[SingletonDataAttribute("LoadData")]
		public void LoadDressStoreData()
		{
			// These six fresh random slots stay as the stock when no local list was saved.
			for (var i = 1; i < 7; i++)
			{
				var randomFashionInfo = Singleton<FashionManager>.Instance.GetRandomFashionInfo((FashionPos)i);

				AllDressItemDic[i] = new StoreItemInfo(CommonRewardType.Fashion, randomFashionInfo.GetCopy());

				AllDressItemDic[i].ID = i;

				AllDressItemDic[i].GetItemPrice();
			}
			var tmpList = LocalSaveDataManager.Instance.LoadHeroDataList<NormalStoreItemSaveData>("_FashionStoreList");

			if (tmpList == null || tmpList.Count <= 0) return;

			AllDressItemDic.Clear();

			foreach (var tmpInfo in tmpList)
			{
				var tmpItemInfo = new StoreItemInfo(tmpInfo);

				// Add throws if the saved list holds two entries with the same ID.
				AllDressItemDic.Add(tmpItemInfo.ID, tmpItemInfo);
			}
		}

		public void LoadDressStoreDataFromServer(JsonData data)
		{
			// Same defaults as the local load, kept when the server sends no entries.
			for (var i = 1; i < 7; i++)
			{
				var randomFashionInfo = Singleton<FashionManager>.Instance.GetRandomFashionInfo((FashionPos)i);

				AllDressItemDic[i] = new StoreItemInfo(CommonRewardType.Fashion, randomFashionInfo.GetCopy());

				AllDressItemDic[i].ID = i;

				AllDressItemDic[i].GetItemPrice();
			}

			var dressStoreData = data["dressStoreData"];

			var dataList = JsonHelper.JsonToClasses<NormalStoreItemSaveData>(dressStoreData["DressStoreData"].ToString());

			if (dataList != null && dataList.Count > 0)
			{
				AllDressItemDic.Clear();

				foreach (var tmpInfo in dataList)
				{
					var tmpItemInfo = new StoreItemInfo(tmpInfo);

					AllDressItemDic.Add(tmpItemInfo.ID, tmpItemInfo);
				}
			}

			// The key is checked before it is read since the server data may lack it, and an empty
			// value also keeps the current time.
			if (((IDictionary)dressStoreData).Contains("LastRefreshTime"))
			{
				var tmpLastRefreshTime = dressStoreData["LastRefreshTime"].ToString();

				if (!string.IsNullOrEmpty(tmpLastRefreshTime))
				{
					LastRefreshTime = DateTime.Parse(tmpLastRefreshTime);
				}
			}
		}
	}
}

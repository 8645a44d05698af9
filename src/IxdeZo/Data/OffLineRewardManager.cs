/*
 * Tracks an offline reward that is gated by the hour and limited per day. Reward lists are keyed
 * by claim number, with a count of today's claims and the server time of the last claim or
 * refresh. GetOfflineReward checks the one-hour gate, advances the count, grants the list for that
 * claim and saves. Daily refreshes and login/reset messages that ask for one zero the count and
 * restart the hour. State is saved locally and to the server and can be reloaded from either.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace IxdeZo.Data
{
	[System.Serializable]
	public class OfflineRewarData
	{
		public int Id;
		public string RewardType;
		public int RewardID;
		public int RewardNum;
	}

	/// <summary>
	/// Persisted form; LastGetTime is kept as a DateTime string and parsed back by Load and
	/// LoadFromServer.
	/// </summary>
	public class OffLineRewardSaveData
	{
		public string LastGetTime;
		public int TodayGetTimes;
	}

	[XLua.Hotfix]
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public class OffLineRewardManager : Singleton<OffLineRewardManager>
	{
		public int TodayGetTimes = 0;
		public DateTime LastGetTime;
		public Dictionary<int, List<CommonRewardData>> OffLineRewardDic = new Dictionary<int, List<CommonRewardData>>();

		public DateTime NextRefreshTime
		{
			// A claim unlocks one hour after the last claim or refresh.
			get { return LastGetTime.AddHours(1); }
		}

		public bool IsOfflineOpen
		{
			// With reward Ids 1 to 3 the count is 3, so claims stay open while fewer than three
			// have been made today.
			get { return TodayGetTimes < OffLineRewardDic.Count; }
		}

		public bool IsRewardAvailable
		{
			get { return MonoSingleton<ServerManager>.Instance.CurrentServerTime >= NextRefreshTime; }
		}


		[SingletonDataAttribute("InitEventListener")]
		public override void InitEventListener()
		{
			MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
			MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += GoRefreshOfflineReward;
			Singleton<AccountManager>.Instance.ResetEvent += HandleLoginOrRefreshEvent;
		}

		[SingletonDataAttribute(
			 "Init", new string[] {
				"IxdeZo.Data.ItemManager.InitLocalData",
				"IxdeZo.Data.EquipManager.InitLocalData",
				"IxdeZo.Data.GeniusManager.InitLocalData",
				"IxdeZo.Data.JewelManager.InitLocalData",
				"IxdeZo.Data.PetManager.InitLocalData",
                "IxdeZo.Data.FashionManager.InitLocalData"
			})]
		public override void InitLocalData()
		{
			OffLineRewardDic.Clear();
			foreach (var data in MonoSingleton<LocalData>.Instance.OffLineRewardData)
			{
				var type = (CommonRewardType)(Enum.Parse(typeof(CommonRewardType), data.RewardType));
				var id = data.RewardID;
				var num = data.RewardNum;
				var reward = new CommonRewardData(type, id, num);
				// Rows that share an Id are collected into one list, so a single claim can grant
				// several rewards.
				if (OffLineRewardDic.ContainsKey(data.Id))
				{
					OffLineRewardDic[data.Id].Add(reward);
				}
				else
				{
					var list = new List<CommonRewardData>();
					list.Add(reward);
					OffLineRewardDic.Add(data.Id, list);
				}
			}
		}

		public void OnServerMessage(string eventName, JsonData data)
		{

		}

		public void HandleLoginOrRefreshEvent(JsonData json)
		{
			// Refreshes only when the message carries needRefreshCommonData set to true; a missing
			// key leaves the state alone.
			if (((System.Collections.IDictionary)json).Contains("needRefreshCommonData"))
			{
				bool needRefesh = (bool)json["needRefreshCommonData"];
				if (!needRefesh) return;
				GoRefreshOfflineReward();
			}
		}

		void GoRefreshOfflineReward()
		{
			// Setting LastGetTime to now means the first claim after a refresh waits a further
			// hour.
			LastGetTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
			TodayGetTimes = 0;
			Save();
		}

		public override void InitNewHeroData()
		{
			TodayGetTimes = 0;
			// Unlike the refresh path, this does not call Save.
			LastGetTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
		}

		public void Save()
		{
			var data = new OffLineRewardSaveData();
			data.LastGetTime = LastGetTime.ToString();
			data.TodayGetTimes = TodayGetTimes;
			LocalSaveDataManager.Instance.SaveHeroData("_OffLineRewardSaveData", data);
			Singleton<ServerDataManager>.Instance.SaveOfflineRewardData(data);
		}

		[SingletonDataAttribute("LoadData")]
		public void Load()
		{
			var data = LocalSaveDataManager.Instance.LoadHeroData<OffLineRewardSaveData>("_OffLineRewardSaveData");
			// With no saved data, the current field values are kept.
			if (data != null)
			{
				LastGetTime = DateTime.Parse(data.LastGetTime);
				TodayGetTimes = data.TodayGetTimes;
			}
		}

		public void LoadFromServer(JsonData data)
		{
			JsonData offlineRewardjson = data["offlineRewardData"];
			var serverdata = JsonHelper.Deserialize<OffLineRewardSaveData>(offlineRewardjson["OfflineRewardData"].ToString());
			LastGetTime = DateTime.Parse(serverdata.LastGetTime);
			TodayGetTimes = serverdata.TodayGetTimes;
		}

		public void TimeCountGetReward()
		{

		}

		public void GetOfflineReward()
		{
			if (!IsRewardAvailable)
			{
				MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_316"));
				return;
			}
			// Counting up first makes the n-th claim of the day read reward Id n.
			TodayGetTimes++;
			Debug.Log(TodayGetTimes);
			LastGetTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
			if (OffLineRewardDic.ContainsKey(TodayGetTimes))
			{
				// Copied, so adding the equipment below does not grow the configured list.
				var rewardList = new List<CommonRewardData>(OffLineRewardDic[TodayGetTimes]);
				if (TodayGetTimes == OffLineRewardDic.Count)
				{
					// The level is rounded down to a multiple of 5, with 1 as the floor: level 13
					// gives 10, and level 4 gives 0 and then 1.
					int index = ((int)User.Me.CurHero.CurLevel / 5) * 5;
					if (index == 0)
					{
						index = 1;
					}
					var equip = Singleton<EquipManager>.Instance.CreateEquipMatchCurHero(index, EquipColor.Purple);
					var rewardEquip = new CommonRewardData(CommonRewardType.Equip, equip);
					rewardList.Add(rewardEquip);
				}
				RewardHelper.GetReward(rewardList, RewardSourceType.Activity);
				RewardHelper.RewardFigureOut(rewardList, IxviVexDataLog.ChangeType.OfflineReward);
				RewardHelper.ShowCommonRewardPopup(rewardList, 0, 0);
			}
			// The event and Save run even when no reward list exists for the new count.
			Singleton<MessageManager>.Instance.CastEvent("Data", "GetOfflineReward");
			Save();
		}
	}
}

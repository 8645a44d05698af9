/*
 * Fetches the district list over HTTP and keeps the results in static fields for other code, such
 * as the chat connection, to read. RefreshDistrictList posts the user name and retries after every
 * failed response until one succeeds. On success it fills DistrictList, CurDistrict,
 * MyDistrictList and RecomDistrictList from the returned ids and reports through the saved
 * callback. CheckingData is true from the first request until a success.
 */
using System;

using System.Collections.Generic;
using BestHTTP;
using UnityEngine;

namespace IxdeZo.Data
{
	public class DistrictData : IComparable<DistrictData>
	{
		public int DisId;
		public string DisName;
		public DistrictState DisState;
		public string DisUrl;
		public string ChatUrl;
		public DistrictData(){}

		public int CompareTo(DistrictData district)
		{
			// Compares the other id to this one, so sorting orders districts by descending DisId;
			// for example, 1, 3, 2 becomes 3, 2, 1.
			return district.DisId.CompareTo(DisId);
		}
	}

	public class DistrictAreaData
	{
		public List<DistrictData> DistrictDataList;
		public string AreaName;

		public DistrictAreaData(List<DistrictData> dataList, string name)
		{
			DistrictDataList = dataList;
			AreaName = name;
		}
	}

	/// <summary>
	/// district call back data.
	/// </summary>
	public class DistrictCallBackData
	{
		public List<DistrictData> DistrictList;
		public List<int> MyDistrictList;
		public int MyCurDistrict;
		public List<int> RecomDistrictList;
	}

	public static class DistrictManager
	{
		public static List<DistrictData> DistrictList = new List<DistrictData>();
		public static DistrictData CurDistrict;
		public static List<DistrictData> MyDistrictList = new List<DistrictData>();
		public static List<DistrictData> RecomDistrictList = new List<DistrictData>();
		public static bool CheckingData = false;

		/// <summary>
		/// This is one static slot, so a second refresh started before the first finishes replaces
		/// the callback that both responses will call.
		/// </summary>
		private static Action<bool, string> onRefreshComplete;
		public static void RefreshDistrictList(Action<bool, string> onComplete)
		{
			CheckingData = true;
			onRefreshComplete = onComplete;
			HTTPRequest request = new HTTPRequest(new Uri(ServerManager.MainServerUri + "district/get-district-list")
			);
			request.MethodType = HTTPMethods.Post;
			request.Timeout = new TimeSpan(0,0,8);
			request.ConnectTimeout = new TimeSpan(0,0,8);
			request.AddField("userName",MMSDKBrige.SDKUserName);
			request.Send();
			request.Callback = RefreshListCallBack;
		}

		static void RefreshListCallBack(HTTPRequest originalRequest, HTTPResponse response)
		{
			if(response == null || !response.IsSuccess || response.StatusCode != 200)
			{
				Debug.Log("download district list fail : retrying");
				DistrictManager.RefreshDistrictList(onRefreshComplete);
				return;
			}
			Debug.Log("finish downloading district list");
			CheckingData = false;
			DistrictCallBackData districtData = JsonHelper.Deserialize<DistrictCallBackData>(response.DataAsText);
			DistrictManager.DistrictList = districtData.DistrictList;
			CurDistrict = DistrictList.Find(d => d.DisId == districtData.MyCurDistrict);
			// These lists are appended to and never cleared, so each successful refresh adds its
			// entries again, and an id with no match adds null.
			foreach (var item in districtData.MyDistrictList)
			{
				MyDistrictList.Add(DistrictList.Find(d => d.DisId == item));
			}
			foreach (var item in districtData.RecomDistrictList)
			{
				RecomDistrictList.Add(DistrictList.Find(d => d.DisId == item));
			}
            //移除test服务器分区
            var testDistrict = DistrictList.Find(d => d.DisId == 0);
            if (testDistrict != null)
            {
                DistrictList.Remove(testDistrict);
            }
			if (onRefreshComplete != null)
			{
				// The callback is only ever called with success, because failed responses retry
				// instead of reporting.
				onRefreshComplete(true, null);
			}
		}
	}
}

/*
 * Keeps two purchase leaderboards, one for total purchases and one for single purchases. Each has
 * the player's own rank and value, a ranked list and a reward table. A Get call sends a request
 * through ServerManager unless that board was refreshed less than 10 seconds ago. OnServerMessage
 * routes each reply by key to the matching Handle method, which parses the JSON into BaseRankInfo
 * entries. Both a cached hit and a successful parse raise the Activity RefreshActivityData event,
 * so the UI can then read the lists from this manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// Purchase Rank Manager
    /// </summary>
    public class PurchaseRankManager : Singleton<PurchaseRankManager>
    {
        /// <summary>
        /// 记录上次刷新时间
        /// </summary>
        private DateTime _lastTotalPurchaseRefreshTime;
        /// <summary>
        /// 个人排名
        /// </summary>
        public int MyTotalPurchaseRank;
        /// <summary>
        /// 个人充值数值
        /// </summary>
        public float MyTotalPurchaseNum;
        /// <summary>
        /// 多人充值排行榜名单
        /// </summary>
        public List<BaseRankInfo> TotalPurchaseRank = new List<BaseRankInfo>();
        /// <summary>
        /// 多人充值榜排行榜奖励列表
        /// </summary>
        public List<RankRewardInfo> TotalPurchaseRankRewardInfo = new List<RankRewardInfo>();

        /// <summary>
        /// 记录上次刷新时间
        /// </summary>
        private DateTime _lastOnePurchaseRefreshTime;
        /// <summary>
        /// 个人排名
        /// </summary>
        public int MyOnePurchaseRank;
        /// <summary>
        /// 个人充值数值
        /// </summary>
        public float MyOnePurchaseNum;
        /// <summary>
        /// 单次充值排行榜名单
        /// </summary>
        public List<BaseRankInfo> OnePurchaseRank = new List<BaseRankInfo>();
        /// <summary>
        /// 单次充值榜排行榜奖励列表
        /// </summary>
        public List<RankRewardInfo> OnePurchaseRankRewardInfo = new List<RankRewardInfo>();


        [SingletonDataAttribute("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData"
            , "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData"
            , "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData"
            , "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // Only the rank lists are cleared. The reward tables are appended from the config
            // lists OnePurchaseRewardList and AllPurchaseRewardList.
            TotalPurchaseRank.Clear();
            OnePurchaseRank.Clear();
            LocalData.Instance.OnePurchaseRewardList.ForEach(t => OnePurchaseRankRewardInfo.Add(new RankRewardInfo(t)));
            LocalData.Instance.AllPurchaseRewardList.ForEach(t => TotalPurchaseRankRewardInfo.Add(new RankRewardInfo(t)));
        }

        [SingletonDataAttribute("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            // Replies arrive here as a key and JSON. The two keys checked in OnServerMessage match
            // the names passed to Send in the Get methods.
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
        }

        public void OnServerMessage(string key, LitJson.JsonData json)
        {
            if (key == "getTotalPurchaseRank")
            {
                HandleTotalPurchaseRank(json);
            }
            if (key == "getOnePurchaseRank")
            {
                HandleOnePurchaseRank(json);
            }
        }


        /// <summary>
        /// 获取总排行数据
        /// </summary>
        public void GetTotalPurchaseRank()
        {
            // A default DateTime (year 1) means the board was never loaded. Otherwise a request
            // goes out only after 10 seconds: with a last refresh at 12:00:00, a call at 12:00:07
            // reuses the cached list and only re-raises the event, while a call at 12:00:10 sends.
            if (_lastTotalPurchaseRefreshTime < new DateTime(1900, 1, 1) ||
                (ServerManager.Instance.CurrentServerTime - _lastTotalPurchaseRefreshTime).TotalSeconds >=
                10)
            {
                var jsonData = new LitJson.JsonData();
                jsonData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                ServerManager.Instance.Send("getTotalPurchaseRank", jsonData, "getTotalPurchaseRank");
            }
            else
            {
                Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
            }
        }

        /// <summary>
        /// 解析总排行数据
        /// </summary>
        /// <param name="data"></param>
        private void HandleTotalPurchaseRank(LitJson.JsonData data)
        {
            var jsonData = data["Rank"];
           
            // The player's own value and rank are read before the list check, and parsing throws
            // if either is missing or not numeric.
            MyTotalPurchaseNum = float.Parse(data["Value"].ToString());
            MyTotalPurchaseRank = int.Parse(data["myRank"].ToString());

            // A non-array Rank leaves the list, the refresh time and the UI untouched, so the next
            // Get call asks again.
            if (jsonData.GetJsonType() != LitJson.JsonType.Array)
                return;

            _lastTotalPurchaseRefreshTime = ServerManager.Instance.CurrentServerTime;
            TotalPurchaseRank.Clear();

            for (var i = 0; i < jsonData.Count; i++)
            {
                var uuid = jsonData[i]["HeroUUID"].ToString();
                var name = uuid;
                // Falls back to the HeroUUID when Name is absent or null.
                if (jsonData[i].ContainsKey("Name") && jsonData[i]["Name"] !=null)
                {
                    name = jsonData[i]["Name"].ToString();
                }
                
                // CurrentRank is passed as the point argument and PurchaseValue as the value, in
                // that order, to BaseRankInfo.
                var point = int.Parse(jsonData[i]["CurrentRank"].ToString());
                var value = int.Parse(jsonData[i]["PurchaseValue"].ToString());
                var temp = new BaseRankInfo(uuid, name, point, value);
                TotalPurchaseRank.Add(temp);
            }
            
            Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
        }


        /// <summary>
        /// 获取单次排行数据
        /// </summary>
        public void GetOnePurchaseRank()
        {
            // Same 10-second throttle as GetTotalPurchaseRank, with its own timestamp, so each
            // board refreshes independently.
            if (_lastOnePurchaseRefreshTime < new DateTime(1900, 1, 1) ||
                (ServerManager.Instance.CurrentServerTime - _lastOnePurchaseRefreshTime).TotalSeconds >=
                10)
            {
                var jsonData = new LitJson.JsonData();
                jsonData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                ServerManager.Instance.Send("getOnePurchaseRank", jsonData, "getOnePurchaseRank");
            }
            else
            {
                Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
            }
        }


        /// <summary>
        /// 解析单次排行数据
        /// </summary>
        /// <param name="data"></param>
        private void HandleOnePurchaseRank(LitJson.JsonData data)
        {
            var jsonData = data["Rank"];

            MyOnePurchaseNum = float.Parse(data["Value"].ToString());
            MyOnePurchaseRank = int.Parse(data["myRank"].ToString());

            // Stamped before the array check, unlike the total board, so a non-array reply still
            // holds off new requests for 10 seconds.
            _lastOnePurchaseRefreshTime = ServerManager.Instance.CurrentServerTime;

            if (jsonData.GetJsonType() != LitJson.JsonType.Array)
                return;

            OnePurchaseRank.Clear();

            for (var i = 0; i < jsonData.Count; i++)
            {
                var uuid = jsonData[i]["HeroUUID"].ToString();
                // Name is read without the UUID fallback used for the total board.
                var name = jsonData[i]["Name"].ToString();
                var value = int.Parse(jsonData[i]["PurchaseValue"].ToString());
                var point = int.Parse(jsonData[i]["CurrentRank"].ToString());
                var temp = new BaseRankInfo(uuid, name, point, value);
                OnePurchaseRank.Add(temp);
            }
            Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
        }

    }
}

/*
 * Keeps two spending leaderboards, one for single purchases and one for recent total spending,
 * along with the player's own rank and amount and the reward tiers for each. InitLocalData fills
 * the reward tiers from LocalData, and InitEventListener subscribes to server messages.
 * GetOneCostRank and GetTotalCostRank either ask the server for a board or, if one arrived less
 * than 10 seconds ago, only raise the refresh event so the UI reuses the cached lists. Replies
 * come back through OnServerMessage to a handler that overwrites the player's figures, stamps the
 * refresh time, rebuilds the list and raises "RefreshActivityData".
 */
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// 消费排行数据管理，接收赋值
    /// </summary>
    public class ConsumeRankManager : Singleton<ConsumeRankManager>
    {
        /// <summary>
        /// 单笔消费排行榜信息
        /// </summary>
        public List<BaseRankInfo> OneCostRankInfo = new List<BaseRankInfo>();

        /// <summary>
        /// 自己的排名
        /// </summary>
        public int MyOneCostPowerRank;

        /// <summary>
        /// 单笔消费最高额度
        /// </summary>
        public int MyOneCostNum;

        /// <summary>
        /// 单笔消费排行榜奖励信息
        /// </summary>
        public List<RankRewardInfo> OneCostRankRewardInfo = new List<RankRewardInfo>();
			        
        /// <summary>
        /// 近期消费排名信息
        /// </summary>
        public List<BaseRankInfo> TotalCostRank = new List<BaseRankInfo>();

        /// <summary>
        /// 近期消费自己的排名
        /// </summary>
        public int MyTotalCostRank;

        /// <summary>
        /// 近期消费最高额度
        /// </summary>
        public float MyTotalCostNum;

        /// <summary>
        /// 近期消费排行榜奖励信息
        /// </summary>
        public List<RankRewardInfo> TotalCostRewardInfo = new List<RankRewardInfo>();

        /// <summary>
        /// 单笔消费排行榜刷新时间
        /// </summary>
        System.DateTime _lastOneCostRefreshTime;

        /// <summary>
        /// 近期消费排行榜刷新时间
        /// </summary>
        System.DateTime _lastTotalCostRefreshTime;

        [SingletonData( "Init", "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData",
            "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" )]
        public override void InitLocalData()
        {
            // Clearing first means a second call rebuilds the tier lists instead of adding
            // duplicate entries.
            OneCostRankRewardInfo.Clear();
            TotalCostRewardInfo.Clear();

            LocalData.Instance.OneCostRewardList.ForEach(delegate(RankRewardData t)
            {
                OneCostRankRewardInfo.Add(new RankRewardInfo(t));
            });
            LocalData.Instance.AllCostRewardList.ForEach(delegate(RankRewardData t)
            {
                TotalCostRewardInfo.Add(new RankRewardInfo(t));
            });
        }

        [SingletonData( "InitEventListener" )]
        public override void InitEventListener()
        {
            // The handler is added with +=, so each call adds one more subscription and each reply
            // is then handled once per subscription.
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
        }

        /// <summary>
        /// 请求获取并处理服务器消息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void OnServerMessage(string key, JsonData data)
        {
            // The keys match the last argument passed to Send in the two request methods. Both
            // checks run on every message.
            if (key == "getOneCostRank")
            {
                HandleOneCostRank(data);
            }
            if (key == "getAllCostRank")
            {
                HandleTotalCostRank(data);
            }
        }

        /// <summary>
        /// 请求单笔消费排行 排行榜需要时间缓存10秒 10秒内不再请求排行榜
        /// </summary>
        public void GetOneCostRank()
        {
            // An unset DateTime is year 1, which is earlier than 1900, so the first call always
            // sends. After that, with a last reply at 12:00:00, a call at 12:00:07 gives 7 seconds
            // and only raises the refresh event, while a call at 12:00:10 sends again. The time is
            // stamped when a reply is handled, so calls made before the first reply arrives each
            // send a request.
            if (_lastOneCostRefreshTime < new System.DateTime(1900, 1, 1) || (ServerManager.Instance.CurrentServerTime - _lastOneCostRefreshTime).TotalSeconds >= 10)
            {
                var json = new JsonData();
                json["HeroUUID"] = User.Me.CurHero.HeroUUID;
                ServerManager.Instance.Send("getOneCostRank", json,"getOneCostRank");
            }
            else
            {
                MessageManager.Instance.CastEvent("Activity", "RefreshActivityData");
            }
        }

        /// <summary>
        /// 处理单笔消费排行
        /// </summary>
        /// <param name="data"></param>
        private void HandleOneCostRank(JsonData data)
        {
            var rankBoard = data["Rank"];
            MyOneCostNum = data["Value"].ToInt();
            // int.Parse throws FormatException if myRank is not a plain integer. The parses for
            // each entry below behave the same way.
            MyOneCostPowerRank = int.Parse(data["myRank"].ToString());
            _lastOneCostRefreshTime = ServerManager.Instance.CurrentServerTime;

            // If Rank is not an array, the old list is kept, but the player's own figures and the
            // refresh time have already been updated.
            if (rankBoard.GetJsonType() == JsonType.Array)
            {
                OneCostRankInfo.Clear();
                for (int i = 0; i < rankBoard.Count; i++)
                {
                    var id = rankBoard[i]["HeroUUID"].ToString();
                    var theName = rankBoard[i]["Name"].ToString();
                    var rank = int.Parse(rankBoard[i]["CurrentRank"].ToString());
                    var cost = int.Parse(rankBoard[i]["PurchaseValue"].ToString());
                    var rankInfo = new BaseRankInfo(id, theName, rank, cost);
                    OneCostRankInfo.Add(rankInfo);
                }
            }
            // The event is raised whether or not the list was rebuilt.
            MessageManager.Instance.CastEvent("Activity", "RefreshActivityData");
        }

        /// <summary>
        /// 请求总消费排行榜 排行榜需要时间缓存10秒 10秒内不再请求排行榜
        /// </summary>
        public void GetTotalCostRank()
        {
            if (_lastTotalCostRefreshTime < new System.DateTime(1900, 1, 1) || (ServerManager.Instance.CurrentServerTime - _lastTotalCostRefreshTime).TotalSeconds >= 10)
            {
                var json = new JsonData();
                json["HeroUUID"] = User.Me.CurHero.HeroUUID;
                ServerManager.Instance.Send("getAllCostRank", json, "getAllCostRank");
            }
            else
            {
                MessageManager.Instance.CastEvent("Activity", "RefreshActivityData");
            }
        }

        /// <summary>
        /// 处理总消费排行
        /// </summary>
        /// <param name="data"></param>
        private void HandleTotalCostRank(JsonData data)
        {
            var rankBoard = data["Rank"];
            // The player's total is parsed as a float, while each board entry's PurchaseValue is
            // parsed as an int.
            MyTotalCostNum = float.Parse(data["Value"].ToString());
            MyTotalCostRank = int.Parse(data["myRank"].ToString());
            _lastTotalCostRefreshTime = ServerManager.Instance.CurrentServerTime;

            if (rankBoard.GetJsonType() == JsonType.Array)
            {
                TotalCostRank.Clear();
                for (int i = 0; i < rankBoard.Count; i++)
                {
                    var id = rankBoard[i]["HeroUUID"].ToString();
                    var theName = rankBoard[i]["Name"].ToString();
                    var rank = int.Parse(rankBoard[i]["CurrentRank"].ToString());
                    var cost = int.Parse(rankBoard[i]["PurchaseValue"].ToString());
                    var rankInfo = new BaseRankInfo(id, theName, rank, cost);
                    TotalCostRank.Add(rankInfo);
                }

                // Here the event is raised only inside the array branch. A reply whose Rank is not
                // an array updates the player's figures without raising "RefreshActivityData".
                MessageManager.Instance.CastEvent("Activity", "RefreshActivityData");
            }
        }
    }
}

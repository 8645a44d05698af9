/*
 * Runs a pet lottery event with a score ranking. InitLocalData turns local config rows into reward
 * entries, and each later lookup filters them by the activity type read from the pet ranking
 * activity's Para1. Single and ten draws pick weighted rewards, grant them, show a popup whose
 * repeat button calls the same purchase again, and report score and diamonds from before and after
 * the draw to the server. Score is tracked locally as the last server score plus fixed points per
 * draw recorded in ActionList, which server data resets. Rank data is fetched at most once a
 * minute, and the same "Data" event is raised whether it was fetched or cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace IxdeZo.Data
{
    [Serializable]
    public class PetActivityRewardData
    {
        //CSV
        public int Id;
        public string RewardType;
        public int RewardId;
        public int RewardNum;
        public int Weight;
        public int ActivityType;

    }

    public class PetActivityRankInfo
    {
        //ClientAndRankInfo
        public string HeroUUID;
        public int Rank;
        public string Name;
        public int Score;

        public PetActivityRankInfo(string uuid,string name,int rank,int score)
        {
            HeroUUID = uuid;
            Name = name;
            Rank = rank;
            Score = score;
        }
    }

    public class PetActivitySaveData
    {
        public bool IsDrawingFree;
    }

    public class PetActivityRewardInfo
    {
        public int Id;
        public ObscuredInt Weight;
        public CommonRewardData PetReward;
        public ObscuredInt ActivityType;

        /// <summary>
        /// Weight and ActivityType are stored as obscured values, and RewardType must be an exact
        /// CommonRewardType member name or Enum.Parse throws.
        /// </summary>
        public PetActivityRewardInfo(PetActivityRewardData data)
        {
            Id = data.Id;
            Weight = data.Weight;
            PetReward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardId, data.RewardNum);
            ActivityType = data.ActivityType;
        }
    }

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PetActivityManager : Singleton<PetActivityManager>
    {
        /// <summary>
        /// Read on every access, so reward filters follow whatever activity type the pet ranking
        /// activity carries at that moment; Para1 must convert to an int.
        /// </summary>
        public int ActivityTypeId { get { return CastExtension.ToInt(EDActivityManager.Instance.GetActivity(ActivityModel.宠物排行榜).Para1); } }

        /// <summary>
        /// Points per draw added in GetScore: one for a single draw, ten for a ten draw.
        /// </summary>
        private ObscuredInt onceScore = 1;
        private ObscuredInt tencescore = 10;
        private ObscuredInt purchaseTimes;

        public ObscuredInt PurchaseTimes
        {
            get
            {
                return purchaseTimes;
            }
            set
            {
                purchaseTimes = value;
            }
        }

        public ObscuredInt TencePrice { get { return MonoSingleton<UniData>.Instance.PetActivityTencePrice; } }

        public ObscuredInt OncePrice { get { return MonoSingleton<UniData>.Instance.PetActivityOncePrice; } }

        public bool IsDrawingFree { get; private set; }

        /// <summary>
        /// Score last received from the server; GetScore adds draw points on top of it. AllScore is
        /// set at the same time but draws here do not change it.
        /// </summary>
        ObscuredInt firstScore;
        public ObscuredInt AllScore;
        public int MyRank;

        private List<PetRankRewardInfo> rankRewardList = new List<PetRankRewardInfo>();
        public List<PetRankRewardInfo> RankRewardList
        {
            get
            {
                // Builds a new filtered list on each access, so changes to the result do not touch
                // the stored rewards.
                return rankRewardList.FindAll(t => t.ActivityType == ActivityTypeId);
            }
        }
        public List<PetActivityRewardInfo> PetRewardList = new List<PetActivityRewardInfo>();
        public List<PetActivityRewardInfo> SuperRewardList = new List<PetActivityRewardInfo>();

        /// <summary>
        /// Draws made since the last server score, one entry per purchase, so a ten draw counts as
        /// one entry.
        /// </summary>
        private List<PetActivityType> ActionList = new List<PetActivityType>();
        /// <summary>
        /// Minutes a fetched ranking stays fresh before GetPetActivityRank asks the server again.
        /// </summary>
        int timeLimit = 1;
        private DateTime ActivityPowerRefreshTime;

        public List<PetActivityRankInfo> PetActivityScoreRank = new List<PetActivityRankInfo>();

        public override void InitNewHeroData()
        {
            //initiate new hero data of pet activity
            ActionList.Clear();
        }

        [SingletonData("Init", new string[] {
            "IxdeZo.Data.ItemManager.InitLocalData",
            "IxdeZo.Data.EquipManager.InitLocalData",
            "IxdeZo.Data.GeniusManager.InitLocalData",
            "IxdeZo.Data.JewelManager.InitLocalData",
            "IxdeZo.Data.PetManager.InitLocalData",
            "IxdeZo.Data.FashionManager.InitLocalData"
        })]
        public override void InitLocalData()
        {
            // The lists are cleared first so a repeated call rebuilds them instead of appending
            // duplicates.
            PetRewardList.Clear();
            SuperRewardList.Clear();
            rankRewardList.Clear();
            MonoSingleton<LocalData>.Instance.PetRewardList.ForEach(t => PetRewardList.Add(new PetActivityRewardInfo(t)));
            MonoSingleton<LocalData>.Instance.SuperRewardList.ForEach(t => SuperRewardList.Add(new PetActivityRewardInfo(t)));
            MonoSingleton<LocalData>.Instance.PetRankList.ForEach(t => rankRewardList.Add(new PetRankRewardInfo(t)));
        }


        public void GetPetActivityRank()
        {
            // The early-date check catches the never-fetched state, when the field still holds
            // DateTime.MinValue. Otherwise a request goes out only after a full minute, so a fetch
            // 40 seconds ago is answered from cache.
            if (ActivityPowerRefreshTime < new DateTime(1900, 1, 1)
                || (MonoSingleton<ServerManager>.Instance.CurrentServerTime - ActivityPowerRefreshTime).TotalMinutes >= timeLimit)
            {
                JsonData json = new JsonData();
                json["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getPetActivityRank", json, "getPetActivityRank");
            }
            else
            {
                // The cached path raises the same event as the reply handler, so listeners read
                // PetActivityScoreRank either way.
                MessageManager.Instance.CastEvent("Data", "getPetActivityRank");
            }
        }

        private void HandlerActivityPowerRank(JsonData data)
        {
            var jsonArray = data["pvpRank"];
            // myRank is parsed and the refresh time is stamped before the array is checked, so
            // even a malformed list starts a new one-minute cache window.
            MyRank = int.Parse(data["myRank"].ToString());//my rank

            //记录当前刷新时间
            ActivityPowerRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;

            if (jsonArray.GetJsonType() == JsonType.Array)
            {
                // The list is replaced only on a valid array; an invalid reply keeps the previous
                // entries and raises no event.
                PetActivityScoreRank.Clear();
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    string resultUuid = jsonArray[i]["HeroUUID"].ToString();//result_uuid
                    string resultName = jsonArray[i]["Name"].ToString();//result_name
                    int resultScore = int.Parse(jsonArray[i]["Score"].ToString());//resultScore
                    int resultRank = int.Parse(jsonArray[i]["CurrentRank"].ToString());//result_rank

                    PetActivityRankInfo p = new PetActivityRankInfo(resultUuid, resultName, resultRank, resultScore);
                    PetActivityScoreRank.Add(p);
                }
                MessageManager.Instance.CastEvent("Data", "getPetActivityRank");
            }
            else
            {
                UnityEngine.Debug.LogError("Invalid jsonArray data when refresh recommend power rank request");
            }
        }

        [SingletonData("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            AccountManager.Instance.ServerDataEvent += HandleTimeRelated;
        }

        private void HandleTimeRelated(JsonData json)
        {
            // Acts only when the payload has a PetActivity block. Clearing ActionList makes
            // GetScore restart from the new server score: with a base of 50 and draws worth 11, a
            // server score of 61 yields 61, not 72.
            if (((IDictionary)json).Contains("PetActivity"))
            {
                JsonData data = json["PetActivity"];
                AllScore = (int)data["MyScore"];
                firstScore = (int)data["MyScore"];
                ActionList.Clear();
                MyRank = (int)data["MyRank"];
            }
        }

        private void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "getPetActivityRank")
            {
                HandlerActivityPowerRank(data);
            }
        }

        public void PurchaseOnce()
        {
            // Diamonds and score are captured before any cost is checked, so the report can show
            // the state before the draw.
            ObscuredInt beforeDiamond = User.Me.CurHero.Diamond;
            ObscuredInt beforeScore = GetScore();

            // A free draw clears the flag before drawing and saves it, so the popup's repeat
            // button lands in the paid branch.
            if (IsDrawingFree)
            {
                IsDrawingFree = false;
                DrawingOnce(beforeScore, beforeDiamond, true);
                Save();
                return;
            }

            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, OncePrice, "PetActivityOnce", IxviVexDataLog.ConsumeChangeType.PetActivityOnce))
            {
                DrawingOnce(beforeScore, beforeDiamond,false);
            }
        }

        private void DrawingOnce(ObscuredInt beforeScore, ObscuredInt beforeDiamond,bool isFree)
        {
            // Read inside the draw, after the cost check, while the caller read beforeDiamond
            // before it.
            int beforeMoney = (int)User.Me.CurHero.Diamond;

            // Recorded before afterScore is read, so afterScore already includes this draw's
            // point.
            ActionList.Add(PetActivityType.Once);

            List<CommonRewardData> DrawingUpAwards = new List<CommonRewardData>();
            DrawingUpAwards.Add(GetOneReward());

            ObscuredInt afterScore = GetScore();


            RewardHelper.GetReward(DrawingUpAwards, RewardSourceType.ActivityOnce);
            // Each single draw also grants one of item 32 outside the drawn list. That item is not
            // in the popup or in the reported rewards.
            RewardHelper.GetReward(RewardHelper.GetCommonReward(CommonRewardType.Item, 32, 1), RewardSourceType.Other);
            RewardHelper.RewardFigureOut(DrawingUpAwards, IxviVexDataLog.ChangeType.PetActivityOnce);
            // The popup's repeat action calls PurchaseOnce again and goes through the free-flag
            // and cost checks anew.
            RewardHelper.ShowPetDrawingPopUp(DrawingUpAwards, () => PurchaseOnce(),"PetActivity");

            ServerDataManager.Instance.SendPetActivityResult("PetActivityOnce", DrawingUpAwards, beforeScore, afterScore, beforeDiamond, beforeMoney,isFree);
            MessageManager.Instance.CastEvent("Data", "PetActivityOnce");
        }

        public void PurchaseTence()
        {
            ObscuredInt beforeDiamond = User.Me.CurHero.Diamond;
            ObscuredInt beforeScore = GetScore();

            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, TencePrice, "PetActivityTence", IxviVexDataLog.ConsumeChangeType.PetActivityTence))
            {
                // Read after the cost check, while beforeDiamond was read before it.
                ObscuredInt beforeMoney = User.Me.CurHero.Diamond;

                // One Tence entry adds ten points, and afterScore below is read after it but
                // before the rewards are drawn.
                ActionList.Add(PetActivityType.Tence);

                List<CommonRewardData> DrawingUpAwards = new List<CommonRewardData>();

                ObscuredInt afterScore = GetScore();
                // Replaces the empty list created above with nine normal picks and one super pick.
                DrawingUpAwards = GetTenReward();

                RewardHelper.GetReward(DrawingUpAwards, RewardSourceType.ActivityTence);
                // Ten of item 32 are granted alongside the draw and kept out of the drawn list.
                RewardHelper.GetReward(RewardHelper.GetCommonReward(CommonRewardType.Item, 32, 10), RewardSourceType.Other);
                RewardHelper.RewardFigureOut(DrawingUpAwards, IxviVexDataLog.ChangeType.PetActivityTence);
                RewardHelper.ShowPetDrawingPopUp(DrawingUpAwards, () => PurchaseTence(),"PetActivity");

                ServerDataManager.Instance.SendPetActivityResult("PetActivityTence", DrawingUpAwards, beforeScore, afterScore, beforeDiamond, beforeMoney,false);
                MessageManager.Instance.CastEvent("Data", "PetActivityTence");
            }
        }

        private CommonRewardData GetOneReward()
        {
            List<RandomObject> RandomList = new List<RandomObject>();
            // Only rows whose ActivityType equals the current type are offered to RandomHelper,
            // each with its Id and Weight.
            List<PetActivityRewardInfo> petReward = PetRewardList.FindAll(t => t.ActivityType == ActivityTypeId);
            foreach (var item in petReward)
            {
                RandomObject random = new RandomObject();
                random.Id = item.Id;
                random.Weight = item.Weight;
                RandomList.Add(random);
            }
            // One object is requested and its Id is mapped back to a row. If two rows of the type
            // share an Id, Find returns the first, so the second's reward never appears.
            int Id = RandomHelper.GetRandomList(RandomList, 1)[0].Id;
            return petReward.Find(t => t.Id == Id).PetReward;
        }

        private CommonRewardData GetOneSuperReward()
        {
            List<RandomObject> RandomList = new List<RandomObject>();
            List<PetActivityRewardInfo> petReward = SuperRewardList.FindAll(t => t.ActivityType == ActivityTypeId);
            foreach (var item in petReward)
            {
                RandomObject random = new RandomObject();
                random.Id = item.Id;
                random.Weight = item.Weight;
                RandomList.Add(random);
            }
            int Id = RandomHelper.GetRandomList(RandomList, 1)[0].Id;
            return petReward.Find(t => t.Id == Id).PetReward;
        }

        private List<CommonRewardData> GetTenReward()
        {
            List<CommonRewardData> list = new List<CommonRewardData>();
            for (int i = 0; i < 9; i++)
            {
                list.Add(GetOneReward());
            }
            // Unity's integer Range excludes the upper bound, so the super reward lands at index 0
            // to 8 and is never last. Index 3, for example, gives three normal rewards, the super
            // one, then six normal.
            int insertIndex = UnityEngine.Random.Range(0, 9);
            list.Insert(insertIndex, GetOneSuperReward());
            return list;
        }

        private ObscuredInt GetScore()
        {
            // Starts from the server score and adds per-draw points: base 50 with one single and
            // one ten draw gives 61.
            ObscuredInt score = firstScore;
            foreach (var item in ActionList)
            {
                if (item == PetActivityType.Once)
                    score += onceScore;
                else score += tencescore;
            }
            return score;
        }

        public void HandleUserOtherRewardsData(JsonData data)
        {
            // Expects heroOtherRewardsData.pet_activity to hold the save object as a JSON string,
            // the form Save writes.
            var suggestData = data["heroOtherRewardsData"];
            var petActivityData = JsonHelper.Deserialize<PetActivitySaveData>(suggestData["pet_activity"].ToString());
            IsDrawingFree = petActivityData.IsDrawingFree;
        }

        public void Save()
        {
            // Only the free-draw flag is saved; score and draw history are not part of this
            // payload.
            var petActivityData = new PetActivitySaveData();
            petActivityData.IsDrawingFree = IsDrawingFree;


            JsonData data = IxdeZo.Utils.Json.GetJsonDataWithUUID();
            data["pet_activity"] = JsonHelper.Serialize(petActivityData);
            MonoSingleton<ServerManager>.Instance.Send("updateHeroPetActivity", data);
        }
    }
}

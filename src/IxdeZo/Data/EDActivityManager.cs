// The activities: the server's activity list and the player's progress in each, claiming step rewards, privilege gift packs, gift codes and the growth fund.
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using LitJson;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// AllActivities is the single store of activities. HandleServerActivityData builds it,
    /// HandleUserData and RefreshDevelopFund write progress into its step objects, and the claim
    /// methods send a request and finish the work in OnServerMessage when the reply arrives.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class EDActivityManager : Singleton<EDActivityManager>
    {
        /// <summary>
        /// Every activity the server announced, by id.
        /// </summary>
        public Dictionary<int, ActivityInfo> AllActivities { get; set; }

        /// <summary>
        /// Pet activity state is set from outside this class; InitNewHeroData only puts it back to
        /// false and zero.
        /// </summary>
        public bool IsPetActivityDrawingFree { get; set; }
        public int PetActivityTotalScore { get; set; }
        public int MyPetActivityRank { get; set; }

        /// <summary>
        /// Whether the current hero bought the growth fund. RefreshDevelopFund reads it to decide
        /// whether reached fund steps become claimable, and SaveDevelopFundData persists it.
        /// </summary>
        private bool isFundPurchase;
        /// <summary>
        /// The step of the request now in flight. TryGetReward and TryGetPrivilegeGiftReward set
        /// it, and the matching reply in OnServerMessage reads and clears it. Each new request
        /// replaces it, so only one claim is tracked at a time.
        /// </summary>
        private ActivityDetailInfo waitingDetail;

        public EDActivityManager()
        {
            // Built empty so the queries work before the server list arrives, giving false, null
            // or an empty list.
            AllActivities = new Dictionary<int, ActivityInfo>();
        }

        public bool IsFundPurchase { get { return isFundPurchase; } }

        /// <summary>
        /// The fund price from CommonData, cast to int.
        /// </summary>
        public int FundPrice { get { return (int)Singleton<CommonData>.Instance.DevelopFundPrice; } }

        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            // The reply names passed as Send's third argument in this class are the cases
            // OnServerMessage switches on.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            // Data events drive the fund refresh on level up and the progress reload after
            // purchases.
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
        }

        [SingletonData("NewHeroData", new string[0])]
        public override void InitNewHeroData()
        {
            // A new hero starts with the fund unbought and no pet activity state. The activity
            // list itself is kept, since it comes from the server rather than from the hero.
            isFundPurchase = false;
            IsPetActivityDrawingFree = false;
            PetActivityTotalScore = 0;
            MyPetActivityRank = 0;
            // Each step's progress goes back to zero and NOT_COMPLETE until HandleUserData brings
            // the new hero's values.
            foreach (ActivityInfo activity in AllActivities.Values)
            {
                foreach (ActivityDetailInfo detail in activity.DetailDic.Values)
                {
                    detail.CurrentValue = 0;
                    detail.Status = ActivityDetailStatus.NOT_COMPLETE;
                }
            }
        }

        #region Server data

        /// <summary>
        /// The activities of the game ("activityData"): kind, name, time span, page, parameter and
        /// steps with their goals and rewards.
        /// </summary>
        public void HandleServerActivityData(JsonData data)
        {
            // Without the key, the current list stays as it is.
            if (!data.ContainsKey("activityData"))
            {
                return;
            }
            // The list is rebuilt from scratch and new step objects replace the old ones. Progress
            // written earlier by HandleUserData therefore does not carry over and has to be
            // applied again afterwards.
            AllActivities.Clear();
            JsonData list = data["activityData"];
            for (int i = 0; i < list.Count; i++)
            {
                JsonData item = list[i];
                // Dates arrive as time stamps and the kind as an ActivityModel name; Enum.Parse
                // throws on a name the enum lacks.
                ActivityInfo activity = new ActivityInfo
                {
                    ActivityId = int.Parse(item["ActivityId"].ToString()),
                    ActivityModel = (ActivityModel)Enum.Parse(typeof(ActivityModel), item["ActivityModel"].ToString()),
                    ActivityName = item["ActivityName"].ToString(),
                    ResKeyName = item["ResKeyName"].ToString(),
                    BeginDate = TimeHelper.TimeStampToDateTime(item["BeginDate"].ToString()),
                    EndDate = TimeHelper.TimeStampToDateTime(item["EndDate"].ToString()),
                    Para1 = item["Para1"].ToString()
                };
                JsonData details = item["Details"];
                for (int j = 0; j < details.Count; j++)
                {
                    ActivityDetailInfo detail = ReadDetail(details[j]);
                    // Steps keep their activity id so that claim requests and FindDetail can name
                    // both ids.
                    detail.ActivityId = activity.ActivityId;
                    // A repeated DetailId overwrites the earlier step instead of throwing; a
                    // repeated ActivityId below does the same, so the later entry wins.
                    activity.DetailDic[detail.DetailId] = detail;
                }
                AllActivities[activity.ActivityId] = activity;
            }
            // The fund's steps are recomputed from the hero level and the purchase flag right
            // after the list is built.
            RefreshDevelopFund();
        }

        private static ActivityDetailInfo ReadDetail(JsonData item)
        {
            ActivityDetailInfo detail;
            // A "Price" key marks a privilege gift pack, read into the PriviGiftDetailInfo
            // subclass with its gift fields. Any other step is a plain ActivityDetailInfo.
            if (item.ContainsKey("Price"))
            {
                PriviGiftDetailInfo gift = new PriviGiftDetailInfo
                {
                    PriviType = int.Parse(item["PriviType"].ToString()),
                    Price = int.Parse(item["Price"].ToString()),
                    Discount = item["Discount"].ToString(),
                    AvailableTimes = int.Parse(item["AvailableTimes"].ToString())
                };
                detail = gift;
            }
            else
            {
                detail = new ActivityDetailInfo();
            }
            detail.DetailId = int.Parse(item["DetailId"].ToString());
            detail.DetailDes = item["DetailDes"].ToString();
            detail.TargetValue = int.Parse(item["TargetValue"].ToString());
            JsonData rewards = item["RewardList"];
            for (int i = 0; i < rewards.Count; i++)
            {
                // Each reward's Type is a CommonRewardType name, and its ID and Value are parsed
                // as ints before RewardHelper builds the reward.
                CommonRewardType type = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), rewards[i]["Type"].ToString());
                detail.RewardList.Add(RewardHelper.GetCommonReward(type, int.Parse(rewards[i]["ID"].ToString()), int.Parse(rewards[i]["Value"].ToString())));
            }
            return detail;
        }

        /// <summary>
        /// The player's progress in each activity step ("heroActivityData": activity id, step id,
        /// current value, state and times bought).
        /// </summary>
        public void HandleUserData(JsonData data)
        {
            if (!data.ContainsKey("heroActivityData"))
            {
                return;
            }
            JsonData list = data["heroActivityData"];
            for (int i = 0; i < list.Count; i++)
            {
                JsonData item = list[i];
                // Entries for an activity or step missing from AllActivities are skipped, so the
                // activity list has to be handled before the player's progress.
                ActivityDetailInfo detail = FindDetail(int.Parse(item["ActivityId"].ToString()), int.Parse(item["DetailId"].ToString()));
                if (detail == null)
                {
                    continue;
                }
                detail.CurrentValue = int.Parse(item["CurrentValue"].ToString());
                // Status is cast straight from the server's integer to ActivityDetailStatus.
                detail.Status = (ActivityDetailStatus)int.Parse(item["Status"].ToString());
                PriviGiftDetailInfo gift = detail as PriviGiftDetailInfo;
                // ReceiveTimes is optional; without it a gift keeps its current count.
                if (gift != null && item.ContainsKey("ReceiveTimes"))
                {
                    gift.ReceiveTimes = int.Parse(item["ReceiveTimes"].ToString());
                }
            }
            // Fund steps are recomputed afterwards, so the hero level replaces the server's
            // CurrentValue for them. Listeners on the Activity channel then redraw.
            RefreshDevelopFund();
            Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
        }

        /// <summary>
        /// The growth fund purchase kept with the player's other rewards
        /// ("heroOtherRewardsData"."develop_fund").
        /// </summary>
        public void HandleUserOtherRewardsData(JsonData data)
        {
            if (!data.ContainsKey("heroOtherRewardsData") || !data["heroOtherRewardsData"].ContainsKey("develop_fund"))
            {
                return;
            }
            // The develop_fund value is JSON text deserialized into the save record.
            // LoadDevelopFundData then sets the flag and refreshes the fund steps.
            DevelopFundSaveData saveData = JsonHelper.Deserialize<DevelopFundSaveData>(data["heroOtherRewardsData"]["develop_fund"].ToString());
            LoadDevelopFundData(saveData);
        }

        private ActivityDetailInfo FindDetail(int activityId, int detailId)
        {
            ActivityInfo activity;
            ActivityDetailInfo detail;
            // Returns null when either id is unknown.
            if (AllActivities.TryGetValue(activityId, out activity) && activity.DetailDic.TryGetValue(detailId, out detail))
            {
                return detail;
            }
            return null;
        }

        #endregion

        #region Queries

        /// <summary>
        /// Whether an activity of this kind is running now.
        /// </summary>
        public bool CheckActivityModel(ActivityModel model)
        {
            // Returns true as soon as one activity of the kind is within its time span, and false
            // for an empty list.
            foreach (ActivityInfo activity in AllActivities.Values)
            {
                if (activity.ActivityModel == model && activity.IsInTime)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The activity of this kind, the running one if there is one.
        /// </summary>
        public ActivityInfo GetActivity(ActivityModel model)
        {
            // A running match is returned at once. Otherwise the result is the first match the
            // dictionary enumerates, or null when no activity has this kind.
            ActivityInfo found = null;
            foreach (ActivityInfo activity in AllActivities.Values)
            {
                if (activity.ActivityModel == model)
                {
                    if (activity.IsInTime)
                    {
                        return activity;
                    }
                    found = found ?? activity;
                }
            }
            return found;
        }

        /// <summary>
        /// The running activities, in id order.
        /// </summary>
        public List<ActivityInfo> GetInTimeActivity()
        {
            List<ActivityInfo> list = new List<ActivityInfo>();
            foreach (ActivityInfo activity in AllActivities.Values)
            {
                if (activity.IsInTime)
                {
                    list.Add(activity);
                }
            }
            // Sorted by id because dictionary enumeration order is not defined; ids 12, 3 and 7
            // come out as 3, 7, 12.
            list.Sort((a, b) => a.ActivityId.CompareTo(b.ActivityId));
            return list;
        }

        public List<ActivityDetailInfo> GetSortedActivityDetailList(ActivityInfo info)
        {
            List<ActivityDetailInfo> list = new List<ActivityDetailInfo>(info.DetailDic.Values);
            // ActivityDetailComparer sets the order. The sort works on a new list, so DetailDic is
            // left untouched.
            list.Sort(new ActivityDetailComparer<ActivityDetailInfo>());
            return list;
        }

        #endregion

        #region Claiming

        /// <summary>
        /// Claims a reached step: the server records it, then the rewards are given.
        /// </summary>
        public void TryGetReward(ActivityDetailInfo detail)
        {
            // Only a reached but unclaimed step may be claimed, and its rewards are given only
            // when the server reply succeeds.
            if (detail.Status != ActivityDetailStatus.COMPLETE_BUT_NOT_RECEIVED)
            {
                return;
            }
            // Stored before sending so that the reply handler knows which step to mark and pay.
            waitingDetail = detail;
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["ActivityId"] = detail.ActivityId;
            data["DetailId"] = detail.DetailId;
            MonoSingleton<ServerManager>.Instance.Send("getActivityReward", data, "getActivityReward");
        }

        /// <summary>
        /// Buys a privilege gift pack for its price in diamonds.
        /// </summary>
        public void TryGetPrivilegeGiftReward(PriviGiftDetailInfo detail)
        {
            // An AvailableTimes of zero or less puts no limit on purchases. Otherwise a pack
            // bought AvailableTimes times is refused; with AvailableTimes 3 and ReceiveTimes 3, no
            // request is sent.
            if (detail.ReceiveTimes >= detail.AvailableTimes && detail.AvailableTimes > 0)
            {
                return;
            }
            waitingDetail = detail;
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["ActivityId"] = detail.ActivityId;
            data["DetailId"] = detail.DetailId;
            // The price goes with the request, and the diamonds are taken locally when the reply
            // succeeds.
            data["Price"] = detail.Price;
            MonoSingleton<ServerManager>.Instance.Send("buyPrivilegeGift", data, "buyPrivilegeGift");
        }

        /// <summary>
        /// Redeems a gift code; the server answers with the rewards it holds.
        /// </summary>
        public void SendChangeCode(string code)
        {
            // The code is sent as given. No waitingDetail is set, because the reply carries its
            // own reward list.
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["Code"] = code;
            MonoSingleton<ServerManager>.Instance.Send("changeCode", data, "changeCode");
        }

        #endregion

        #region Growth fund

        /// <summary>
        /// Buys the growth fund for FundPrice diamonds; its steps then pay out by hero level.
        /// </summary>
        public void PurchaseDevelopFund()
        {
            // A bought fund cannot be bought again.
            if (isFundPurchase)
            {
                return;
            }
            // Nothing changes if RewardHelper.IsCostAvailable refuses the diamond cost.
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, FundPrice, "DevelopFund"))
            {
                // The flag is set before saving, so the saved record says bought. It is also set
                // before the refresh, so steps already reached become claimable at once.
                isFundPurchase = true;
                SaveDevelopFundData();
                RefreshDevelopFund();
                Singleton<MessageManager>.Instance.CastEvent("Data", "PurchaseDevelopFund");
            }
        }

        public void SaveDevelopFundData()
        {
            DevelopFundSaveData saveData = new DevelopFundSaveData { IsPurchase = isFundPurchase };
            // The record is kept locally under "_DevelopFundData" and sent to the server as JSON
            // text, the same form HandleUserOtherRewardsData reads back.
            LocalSaveDataManager.Instance.SaveHeroData("_DevelopFundData", saveData);
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["develop_fund"] = JsonHelper.Serialize(saveData);
            MonoSingleton<ServerManager>.Instance.Send("updateHeroDevelopFund", data);
        }

        [SingletonData("LoadData", new string[0])]
        public void LoadDevelopFundData()
        {
            // Without a local record, the flag keeps its current value.
            DevelopFundSaveData saveData = LocalSaveDataManager.Instance.LoadHeroData<DevelopFundSaveData>("_DevelopFundData");
            if (saveData != null)
            {
                LoadDevelopFundData(saveData);
            }
        }

        public void LoadDevelopFundData(DevelopFundSaveData saveData)
        {
            // A null record counts as not bought.
            isFundPurchase = saveData != null && saveData.IsPurchase;
            RefreshDevelopFund();
        }

        /// <summary>
        /// A bought fund's step is reached at its hero level; the claimed ones stay claimed.
        /// </summary>
        private void RefreshDevelopFund()
        {
            // Uses the running fund activity if there is one; without a fund activity or a current
            // hero there is nothing to update.
            ActivityInfo fund = GetActivity(ActivityModel.成长基金);
            if (fund == null || User.Me.CurHero == null)
            {
                return;
            }
            foreach (ActivityDetailInfo detail in fund.DetailDic.Values)
            {
                // Every fund step's value is the hero level. With the fund bought and the hero at
                // level 25, a step with target 20 becomes COMPLETE_BUT_NOT_RECEIVED and one with
                // target 30 stays NOT_COMPLETE; if the fund is unbought, both are NOT_COMPLETE.
                detail.CurrentValue = (int)User.Me.CurHero.CurLevel;
                // Claimed steps keep COMPLETE_AND_RECEIVED whatever the level or the flag.
                if (detail.Status != ActivityDetailStatus.COMPLETE_AND_RECEIVED)
                {
                    detail.Status = isFundPurchase && detail.CurrentValue >= detail.TargetValue
                        ? ActivityDetailStatus.COMPLETE_BUT_NOT_RECEIVED
                        : ActivityDetailStatus.NOT_COMPLETE;
                }
            }
        }

        #endregion

        #region Events

        private void DataEventHandler(string key, Hashtable hash)
        {
            // A level up can reach new fund steps.
            if (key == "LevelUp")
            {
                RefreshDevelopFund();
            }
            // After a diamond, month card or ultra card purchase, step progress may have changed
            // on the server, so it is requested again. The reply arrives as "getHeroActivityData"
            // and goes to HandleUserData.
            if (key == "purchaseDiamond" || key == "purchaseMonthCard" || key == "purchaseUltraCard")
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getHeroActivityData", data, "getHeroActivityData");
            }
        }

        private void OnServerMessage(string eventName, JsonData data)
        {
            switch (eventName)
            {
                case "getActivityReward":
                    // A failed reply leaves the step as it was, so it can be claimed again.
                    if (!IsSuccess(data) || waitingDetail == null)
                    {
                        return;
                    }
                    // The step is marked claimed before the rewards and events, so any redraw
                    // already shows it as claimed.
                    waitingDetail.Status = ActivityDetailStatus.COMPLETE_AND_RECEIVED;
                    GiveRewards(waitingDetail.RewardList);
                    waitingDetail = null;
                    Singleton<MessageManager>.Instance.CastEvent("Data", "GetActivityReward");
                    Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
                    break;
                case "buyPrivilegeGift":
                    // The gift is the waiting step. If a plain step is waiting, the cast gives
                    // null and the reply is ignored.
                    PriviGiftDetailInfo gift = waitingDetail as PriviGiftDetailInfo;
                    if (!IsSuccess(data) || gift == null)
                    {
                        return;
                    }
                    // Diamonds are charged here, after the server accepted. If the charge is
                    // refused, no purchase is counted and no rewards are given, but the waiting
                    // step is still cleared below.
                    if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, gift.Price, "PrivilegeGift"))
                    {
                        gift.ReceiveTimes++;
                        // A limited pack closes once it has been bought AvailableTimes times; with
                        // a limit of 2, the second purchase sets COMPLETE_AND_RECEIVED.
                        if (gift.AvailableTimes > 0 && gift.ReceiveTimes >= gift.AvailableTimes)
                        {
                            gift.Status = ActivityDetailStatus.COMPLETE_AND_RECEIVED;
                        }
                        GiveRewards(gift.RewardList);
                    }
                    waitingDetail = null;
                    Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
                    break;
                case "changeCode":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    // The reward list is parsed the same way as in ReadDetail.
                    List<CommonRewardData> rewards = new List<CommonRewardData>();
                    JsonData list = data["RewardList"];
                    for (int i = 0; i < list.Count; i++)
                    {
                        CommonRewardType type = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), list[i]["Type"].ToString());
                        rewards.Add(RewardHelper.GetCommonReward(type, int.Parse(list[i]["ID"].ToString()), int.Parse(list[i]["Value"].ToString())));
                    }
                    GiveRewards(rewards);
                    break;
                case "getHeroActivityData":
                    // Only a successful reply updates progress; IsSuccess shows the error
                    // otherwise.
                    if (IsSuccess(data))
                    {
                        HandleUserData(data);
                    }
                    break;
            }
        }

        private static bool IsSuccess(JsonData data)
        {
            // The reply must carry an "isSuccess" flag. On false, the server's "error" text is
            // shown as a short message and the caller stops.
            if ((bool)data["isSuccess"])
            {
                return true;
            }
            MessageHelper.ShowShortMessage(data["error"].ToString());
            return false;
        }

        private static void GiveRewards(List<CommonRewardData> rewards)
        {
            // Rewards are given with Activity as their source and then shown in the common reward
            // popup.
            RewardHelper.GetReward(rewards, RewardSourceType.Activity);
            RewardHelper.ShowCommonRewardPopup(rewards);
        }

        #endregion
    }
}

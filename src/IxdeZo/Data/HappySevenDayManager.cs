/*
 * Drives a seven-day task activity with a later pooled-reward window, plus a set of diamond-priced
 * seven-day purchase offers. HappySevenDayManager builds HappySevenActivityInfo tasks from
 * LocalData.HappySevenData and SevenDayDiamondActivityInfo entries from
 * SevenDayDiamondActivityList in InitLocalData. LoadFromServer and LoadSevenDayData then lay saved
 * received flags over those objects, so both loads must follow InitLocalData. When account server
 * data arrives, HandleTimeRelateEvent stores the registration time, and RefreshHappySeven turns it
 * into OpenDay, counted in game days that start at 05:00. OpenDay decides when the activity closes
 * and when the pooled reward is settled, and that reward is sized by the number of received tasks.
 * Save pushes the manager flags and per-task received state to ServerDataManager after each
 * change.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Timers;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Org.BouncyCastle.Utilities.Collections;

namespace IxdeZo.Data
{
    #region 数据
    /// <summary>
    /// Configuration row for one task. The three reward type strings must name CommonRewardType
    /// members, and TaskTypeKey and DataGetType must name members of TaskType and DataGetType,
    /// because HappySevenActivityInfo parses them with Enum.Parse, which throws on any other text.
    /// </summary>
    [Serializable]
    public class HappySevenData
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int Id;
        /// <summary>
        ///  标题
        /// </summary>
        public string TaskName;
        /// <summary>
        ///  描述
        /// </summary>
        public string TaskDescribe;
        /// <summary>
        /// 名字多语言
        /// </summary>
        public string LocalNameTag;
        /// <summary>
        /// 描述多语言
        /// </summary>
        public string LocalDesTag;
        /// <summary>
        /// 活动开启天数
        /// </summary>
        public int OpenDay;
        /// <summary>
        ///  类型1
        /// </summary>
        public string RewardType1;
        /// <summary>
        ///  id1
        /// </summary>
        public int RewardId1;
        /// <summary>
        /// 数量1
        /// </summary>
        public int RewardNum1;
        /// <summary>
        ///  类型2
        /// </summary>
        public string RewardType2;
        /// <summary>
        ///  id
        /// </summary>
        public int RewardId2;
        /// <summary>
        /// 数量2
        /// </summary>
        public int RewardNum2;
        /// <summary>
        ///  类型3
        /// </summary>
        public string RewardType3;
        /// <summary>
        ///  id3
        /// </summary>
        public int RewardId3;
        /// <summary>
        /// 数量3
        /// </summary>
        public int RewardNum3;
        /// <summary>
        /// 任务目标值
        /// </summary>
        public int TargetValue;
        /// <summary>
        /// 任务类型
        /// </summary>
        public string TaskTypeKey;
        /// <summary>
        /// 参数
        /// </summary>
        public int Para2;
        public string DataString;
        public string DataGetType;
    }

    /// <summary>
    /// Per-task persisted state: only the Id and whether its reward was received.
    /// </summary>
    public class HappySevenSaveData
    {
        public int Id;
        public bool IsReceived;
    }

    /// <summary>
    /// Live task built from one HappySevenData row. OpenDay is the activity day the row belongs to,
    /// and rows for day 7 use their own completion rule.
    /// </summary>
    public class HappySevenActivityInfo : BaseTaskInfo
    {
        public int OpenDay;

        public HappySevenActivityInfo(HappySevenData data)
        {
            ID = data.Id;
            TaskName = data.TaskName;
            TaskDescribe = data.TaskDescribe;
            TaskNameTag = data.LocalNameTag;
            TaskDesTag = data.LocalDesTag;
            OpenDay = data.OpenDay;
            TargetValue = data.TargetValue;
            Para2 = data.Para2;
            GetdataKeystring(data.DataString);
            TaskTypeKey = (TaskType)Enum.Parse(typeof(TaskType), data.TaskTypeKey);
            TheDataGetType = (DataGetType)Enum.Parse(typeof(DataGetType), data.DataGetType);
            var reward1 = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType1), data.RewardId1, data.RewardNum1);
            var reward2 = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType2), data.RewardId2, data.RewardNum2);
            var reward3 = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType3), data.RewardId3, data.RewardNum3);
            // The list is cleared in case it already exists, then always holds exactly three
            // rewards in slot order 1, 2, 3.
            if (RewardList == null)
            {
                RewardList = new List<CommonRewardData>();
            }
            RewardList.Clear();
            RewardList.Add(reward1);
            RewardList.Add(reward2);
            RewardList.Add(reward3);
        }

        public override string TaskSource
        {
            get { return LocalizationHelper.FormatString("LOCAL_TEXT_CS_687"); }
        }

        public override bool IsCompleted
        {
            get
            {
                // Day-7 rows count as complete when the current value is positive and at most the
                // target. With TargetValue 10, values 1 to 10 complete, while 0 or 11 do not. Rows
                // for other days defer to the base rule.
                if (OpenDay == 7)
                {
                    return CurrentValue <= TargetValue && CurrentValue > 0;
                }

                return base.IsCompleted;
            }
        }

        /// <summary>
        /// Both arguments are ignored. The task re-reads its value through TaskDataHelper and, once
        /// complete, raises the task manager's NewFinishTask flag.
        /// </summary>
        public override void GetData(object value, string key)
        {
            TaskDataHelper.SetRefreshTaskValue(this);
            if (IsCompleted)
            {
                Singleton<EDTaskManager>.Instance.NewFinishTask = true;
            }
        }

        public override void FinishTask()
        {
            base.FinishTask();
        }

        public HappySevenSaveData GetSaveData()
        {
            return new HappySevenSaveData()
            {
                Id = ID,
                IsReceived = IsReceived
            };
        }

        /// <summary>
        /// Restores only the received flag, writing the field behind IsReceived directly.
        /// </summary>
        public void RefreshData(HappySevenSaveData data)
        {
            isReceived = data.IsReceived;
        }
    }

    /// <summary>
    /// Manager-level state, saved alongside the per-task list and restored by LoadFromServer.
    /// </summary>
    public class HappySevenDaySaveData
    {
        public int OpenDay;
        public bool IsActivityClose;
        public bool IsSevenDayClose;
    }
    #endregion
}

namespace IxdeZo.Data
{
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class HappySevenDayManager : Singleton<HappySevenDayManager>
    {
        #region 字段
        public ObscuredInt OpenDay;
        /// <summary>
        /// Item id of the pooled reward. It is sent as Id in AskServerForReward and used as the
        /// GeniusFrag id in GetAllReward, so both settlement paths name the same item.
        /// </summary>
        public ObscuredInt HappySevenRewardID = 6;
        /// <summary>
        /// Set once OpenDay passes 8, which opens the window in which GetAllReward may pay out.
        /// </summary>
        public bool IsActivityClose;
        /// <summary>
        /// Set once the pooled reward has been settled by either path, or once the window has
        /// passed. It keeps GetAllReward and the automatic server request from both running.
        /// </summary>
        public bool IsSevenDayClose;
        /// <summary>
        /// Union of the data keys of all tasks. Being a set, it stores a key shared by several
        /// tasks only once, and InitLocalData adds to it without clearing it.
        /// </summary>
        public HashSet HappySevenKeys = new HashSet();

        /// 本地注册时间
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        DateTime _registerTime;
        #endregion

        #region 属性
        /// 服务器注册时间
        public DateTime RegisterTime
        {
            get { return _registerTime; }
            set
            {
                _registerTime = value;
            }
        }

        /// <summary>
        /// 对外的开始领奖时间
        /// </summary>
        public DateTime ReceiveTime
        {
            get
            {
                DateTime systemTime = new DateTime();
                // Game days start at 05:00, so a registration before 05:00 belongs to the previous
                // game day and only 7 days are added. Registering at 03:00 on the 1st opens the
                // window on the 8th at 05:00, while registering at 10:00 on the 1st opens it on
                // the 9th at 05:00. In both cases this is the moment OpenDay first reaches 9.
                if (RegisterTime < new DateTime(RegisterTime.Year, RegisterTime.Month, RegisterTime.Day, 5, 0, 0))
                {
                    systemTime = RegisterTime.AddDays(7);
                }
                else
                {
                    systemTime = RegisterTime.AddDays(8);
                }

                DateTime receiveDate = new DateTime(systemTime.Year, systemTime.Month, systemTime.Day,5,0,0);
                return receiveDate;
            }
        }

        /// <summary>
        /// 对外的结束领奖时间
        /// </summary>
        public DateTime EndReceiveTime
        {
            get
            {
                // The window lasts two days and ends when OpenDay reaches 11, the point at which
                // RefreshHappySeven hands settlement to the server.
                return ReceiveTime.AddDays(2);
            }
        }

        /// 客户端领取的相关成就个数
        public ObscuredInt TaskReceiveNum
        {
            get
            {
                // Recounted from the task list on every read, so it reflects received flags
                // restored by LoadFromServer.
                return AllHappySevenActivityInfo.FindAll(t=>t.IsReceived).Count;
            }
        }

        #region Dictionary

        public List<HappySevenActivityInfo> AllHappySevenActivityInfo = new List<HappySevenActivityInfo>();

        /// <summary>
        /// Seven-day purchase offers keyed by config ID. One entry may hold rewards from several
        /// config rows; see AddDataToDic.
        /// </summary>
        public Dictionary<int, SevenDayDiamondActivityInfo> AllSevenDayDic = new Dictionary<int, SevenDayDiamondActivityInfo>();
        #endregion

        #endregion

        #region 处理数据
        [SingletonDataAttribute("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            // All time-based state is recomputed whenever account server data arrives.
            Singleton<AccountManager>.Instance.ServerDataEvent += HandleTimeRelateEvent;
        }

        /// <summary>
        /// 计算相关的时间
        /// </summary>
        /// <param name="data"></param>
        private void HandleTimeRelateEvent(JsonData data)
        {
            DateTime registerTime = DateTime.MinValue;
            // Without a createdTime field, the previous RegisterTime is kept. If the field is
            // present but not a date, DateTime.Parse throws.
            if (((IDictionary)data).Contains("createdTime"))
            {
                registerTime = DateTime.Parse(data["createdTime"].ToString());
                RegisterTime = registerTime;
            }

            // Past the end of the receive window the reward is marked settled before
            // RefreshHappySeven runs, so its day-11 branch does not ask the server.
            if (MonoSingleton<ServerManager>.Instance.CurrentServerTime > EndReceiveTime)
            {
                IsSevenDayClose = true;
            }

            RefreshHappySeven();
        }

        public void RefreshHappySeven()
        {

            DateTime differentialTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            // Anchors day counting at 04:59:59 at the start of the game day that contains
            // registration. That is the previous calendar day when registration was before 05:00,
            // otherwise the same day. The server time assigned first is always replaced in both
            // branches.
            if (RegisterTime < new DateTime(RegisterTime.Year, RegisterTime.Month, RegisterTime.Day, 5, 0, 0))
            {
                differentialTime = RegisterTime.AddDays(-1);
                differentialTime = new DateTime(differentialTime.Year, differentialTime.Month, differentialTime.Day, 4, 59, 59);
            }
            else
            {
                differentialTime = new DateTime(RegisterTime.Year, RegisterTime.Month, RegisterTime.Day, 4, 59, 59);
            }

            TimeSpan differenceTimeSpan = MonoSingleton<ServerManager>.Instance.CurrentServerTime - differentialTime;
            // Whole elapsed days plus one. Registering at 10:00 on the 1st gives an anchor of the
            // 1st at 04:59:59; a server time of the 3rd at 06:00 is 2 days 1 hour later, so
            // OpenDay is 3. The count steps up by one at 05:00 each day.
            OpenDay = differenceTimeSpan.Days + 1;
            if (OpenDay > 8)
            {
                IsActivityClose = true;
            }

            // On the first refresh from day 11 with the reward not yet settled, settlement is left
            // to the server, which is asked only when at least one task was received. The flag is
            // set either way, so this runs once.
            if (OpenDay > 10 && !IsSevenDayClose)
            {
                //将领取奖励工作放于服务器
                if (TaskReceiveNum > 0)
                {
                    AskServerForReward();
                }
                IsSevenDayClose = true;
            }
            Save();
        }

        /// <summary>
        /// 向服务器申请发放七日乐奖励
        /// </summary>
        public void AskServerForReward()
        {
            var jsonData = new LitJson.JsonData();
            // The casts unwrap the ObscuredInt values for the JSON payload. Num is the count of
            // received tasks.
            jsonData["Id"] = (int)HappySevenRewardID;
            jsonData["Num"] = (int)TaskReceiveNum;
            jsonData["HeroUUID"] = User.Me.CurHero.HeroUUID; ;
            MonoSingleton<ServerManager>.Instance.Send("happySevenReward", jsonData);
        }

        [SingletonDataAttribute("NewHeroData", new string[] { })]
        public override void InitNewHeroData()
        {
            // Resets the flags and rebuilds the task list from config, so no received state from a
            // previous hero remains.
            RegisterTime = DateTime.MinValue;
            IsActivityClose = false;
            IsSevenDayClose = false;
            AllHappySevenActivityInfo.Clear();
            foreach (var data in LocalData.Instance.HappySevenData)
            {
                AllHappySevenActivityInfo.Add(new HappySevenActivityInfo(data));
            }
        }

        [SingletonDataAttribute("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData"
            , "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData"
            , "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData"
            , "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            AllHappySevenActivityInfo.Clear();
            AllSevenDayDic.Clear();

            foreach (var data in LocalData.Instance.HappySevenData)
            {
                AllHappySevenActivityInfo.Add(new HappySevenActivityInfo(data));
            }

            foreach (var item in AllHappySevenActivityInfo)
            {
                for (int i = 0; i < item.dataKeyArray.Count; i++)
                {
                    HappySevenKeys.Add(item.dataKeyArray[i]);
                }
            }

            // Rows that share an ID are folded into one entry by AddDataToDic.
            LocalData.Instance.SevenDayDiamondActivityList.ForEach(t => AddDataToDic(t));
        }

        public void RefreshData()
        {
            // Re-evaluates every task. GetData ignores its arguments, so null and an empty key are
            // passed.
            foreach (var task in AllHappySevenActivityInfo)
            {
                task.GetData(null, string.Empty);
            }
        }




        #endregion

        #region 领取
        /// <summary>
        /// 领取任务
        /// </summary>
        /// <param name="task"></param>
        public void ReceiveTask(BaseTaskInfo task)
        {
            // FinishTask comes from the base task type. The state is saved and ReceiveSevenDay is
            // sent after it, so listeners see the new received state.
            task.FinishTask();
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "ReceiveSevenDay");
        }

        /// <summary>
        /// 领取全部
        /// </summary>
        public void GetAllReward()
        {
            // Claimable only inside the window: the activity has closed (OpenDay above 8) and
            // nothing has been settled yet.
            if (!IsSevenDayClose && IsActivityClose)
            {
                if (TaskReceiveNum > 0)
                {

                    // One pooled reward sized by the received count. For example, 5 received tasks
                    // grant 5 GeniusFrag with id HappySevenRewardID.
                    CommonRewardData commonRewardData = new CommonRewardData(CommonRewardType.GeniusFrag, HappySevenRewardID, TaskReceiveNum);
                    RewardHelper.GetReward(commonRewardData, RewardSourceType.Activity);
                    RewardHelper.RewardFigureOut(IxviVexDataLog.ChangeType.HappySevenReward, commonRewardData);
                    RewardHelper.ShowCommonRewardPopup(commonRewardData);
                }
                else
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_270"));
                }
                // Set even when nothing was received, so any later call falls through to the
                // else-branch message.
                IsSevenDayClose = true;
                Singleton<MessageManager>.Instance.CastEvent("Data", "ReceiveSevenDay");
                Save();
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_271"));
            }
        }
        #endregion

        #region 数据保存
        public void Save()
        {
            // Only ids and received flags are sent per task, together with the manager's OpenDay
            // and close flags.
            var HappySaveDataList = new List<HappySevenSaveData>();
            AllHappySevenActivityInfo.ForEach(task =>
                {
                    HappySaveDataList.Add(task.GetSaveData());
                });

            var HappySevenDaySaveData = new HappySevenDaySaveData();
            HappySevenDaySaveData.OpenDay = OpenDay;
            HappySevenDaySaveData.IsActivityClose = IsActivityClose;
            HappySevenDaySaveData.IsSevenDayClose = IsSevenDayClose;
            Singleton<ServerDataManager>.Instance.SaveHappySevenDayData(HappySevenDaySaveData, HappySaveDataList);
        }

        /// <summary>
        /// Saves the received flag of every purchase offer at once. SevenDayDiamondActivityInfo
        /// calls it after a successful purchase.
        /// </summary>
        public void SaveSevenDayData()
        {
            var Save = new List<SevenDayActivitySaveData>();
            foreach (var data in AllSevenDayDic)
            {
                Save.Add(data.Value.GetSaveData());
            }
            Singleton<ServerDataManager>.Instance.SaveSevenDayDiamondData(Save);
        }

        public void LoadSevenDayData(JsonData data)
        {

            // When the outer field is null, nothing is loaded. Otherwise its PurchaseSevenDaily
            // string is deserialized and applied by ID, so every saved ID must already be in
            // AllSevenDayDic from InitLocalData, or the indexer throws.
            var loadFromServerSevenDay = data["purchaseSevenDaily"];
            if (loadFromServerSevenDay != null)
            {
                List<SevenDayActivitySaveData> activityDataList = JsonHelper.JsonToClasses<SevenDayActivitySaveData>(loadFromServerSevenDay["PurchaseSevenDaily"].ToString());
                activityDataList.ForEach(t => AllSevenDayDic[t.ID].RefreshSaveData(t));
            }
        }

        public void LoadFromServer(JsonData data)
        {
            var custom = data["happySevenData"];
            // Restores OpenDay and the flags, then each task's received flag. Find must locate a
            // task for every saved Id, so the task list has to be built first.
            var singleData = JsonHelper.Deserialize<HappySevenDaySaveData>(custom["CommonHappyData"].ToString());
            OpenDay = singleData.OpenDay;
            IsActivityClose = singleData.IsActivityClose;
            IsSevenDayClose = singleData.IsSevenDayClose;
            var activityDataList = JsonHelper.JsonToClasses<HappySevenSaveData>(custom["HappySevenData"].ToString());
            foreach (var item in activityDataList)
            {
                AllHappySevenActivityInfo.Find(t => t.ID == item.Id).RefreshData(item);
            }
        }
        #endregion

        /// <summary>
        /// 添加数据到字典
        /// </summary>
        /// <param name="data"></param>
        private void AddDataToDic(SevenDayActivity data)
        {
            // A later row whose ID is already present only adds its reward. For example, two rows
            // with ID 3 yield one offer whose reward list holds both rewards, while price and
            // condition come from the first row.
            if (AllSevenDayDic.ContainsKey(data.ID))
            {
                AllSevenDayDic[data.ID].RewardList.Add(
                    new CommonRewardData(
                    (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
            }
            else
            {
                AllSevenDayDic.Add(data.ID,
                    new SevenDayDiamondActivityInfo(data));
            }
        }
    }
}

/*
 * Tracks a player's daily guild tasks: three active task slots, the tasks already claimed today,
 * and the daily counters that task progress is measured against. Game events arrive through
 * DataEventHandler, which bumps the counters and passes keyed values on to the active tasks.
 * Counter changes are written by Save, and slot changes by SaveTaskList, to both local hero data
 * and the server. New tasks come from a weighted draw over the task templates, leaving out any
 * held or finished task. InitLocalData has to fill AllGuildTaskList before any load or draw,
 * because saved tasks are matched back to templates by ID.
 */
using System.Collections;
using System.Collections.Generic;
using IxdeZo.UI;
using FensaVel.UI;
using LitJson;
using Org.BouncyCastle.Utilities.Collections;

namespace IxdeZo.Data
{
    /// <summary>
    /// GuildTaskManager对象
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
	[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class GuildTaskManager : Singleton<GuildTaskManager>
    {
        /// <summary>
        /// Every data key named by any task template, gathered in InitLocalData. Keys shared by
        /// several tasks appear once. DataEventHandler checks this set before it scans the active
        /// tasks.
        /// </summary>
        public HashSet GuildTaskKeys;

        /// <summary>
        /// Backing fields for the counter properties below. Writing a field directly skips Save,
        /// which lets reset and load code set all of them before persisting once.
        /// </summary>
        private int monsterKillNum;
        private int guildBossChallengeTimes;
        private int blueGeniusTimes;
        private int purpleGeniusTimes;
        private int goldGeniusTimes;
        private int fastFightTimes;
        private int meltenTimes;
        /// <summary>
        /// Today's reached level per secret stage, indexed by stage ID minus one. It holds one zero
        /// per stage after init or reset, so a stage ID outside that range would index out of
        /// bounds.
        /// </summary>
        public List<int> TodaySecretRecord;
        /// <summary>
        /// Task templates built from config. Tasks are handed out only through GetCopy, so progress
        /// on an active task never changes a template.
        /// </summary>
        private List<GuildTaskInfo> AllGuildTaskList;

        /// <summary>
        /// Active tasks keyed by slot number 1 to 3. FinishTask and AutoRefreshTask look slots up
        /// by these keys.
        /// </summary>
        public Dictionary<int, GuildTaskInfo> CurrentGuildTaskDic;
        /// <summary>
        /// Tasks claimed today. GetRandomTask excludes their IDs, and FinishTask caps the list's
        /// length at GuildDailyTimes.
        /// </summary>
        public List<GuildTaskInfo> FinishedGuildTaskList;

        /// <summary>
        /// Only creates empty collections. They are filled by InitLocalData and the load methods.
        /// </summary>
        public GuildTaskManager()
        {
            GuildTaskKeys = new HashSet();
            TodaySecretRecord = new List<int>();
            AllGuildTaskList = new List<GuildTaskInfo>();
            CurrentGuildTaskDic = new Dictionary<int, GuildTaskInfo>();
            FinishedGuildTaskList = new List<GuildTaskInfo>();
        }

        /// <summary>
        /// Handles events from the "Stage" and "Data" channels. Fixed keys bump the counters, and
        /// each increment goes through a property setter that saves at once. Any key in
        /// GuildTaskKeys is then forwarded to every active task that lists it. "SetTaskValue" is
        /// dropped before all of this.
        /// </summary>
        public void DataEventHandler(string key, Hashtable hash)
        {
            if (key == "SetTaskValue")
            {
                return;
            }
            if (key == "NormalMonsterKill")
            {
                MonsterKillNum++;
            }
            if (key == "FastFight")
            {
                FastFightTimes++;
            }
            if (key == "Melt_EquipNum")
            {
                // "newValue" is added to the total rather than counted, so one melt of 4 equipment
                // adds 4.
                MeltenTimes += (int) hash["newValue"];
            }
            if (key == "successfulGuildGift")
            {
                // "newValue" is a genius ID. The genius's quality picks which of the three
                // counters goes up.
                int geniusId=(int) hash["newValue"];
                var info=Singleton<GeniusManager>.Instance.AllGeniusList.Find(t => t.Id == geniusId);
                if ((int)info.QualityLevel==(int)SkillQualityLevel.Blue)
                {
                    BlueGeniusTimes++;
                }
                if ((int)info.QualityLevel==(int)SkillQualityLevel.Purple)
                {
                    PurpleGeniusTimes++;
                }
                if ((int)info.QualityLevel==(int)SkillQualityLevel.Gold)
                {
                    GoldGeniusTimes++;
                }
            }
            // One event can feed several active tasks at once, because every task whose key list
            // holds the key gets the value.
            if (GuildTaskKeys.Contains(key))
            {
                foreach (var task in CurrentGuildTaskDic)
                {
                    if (task.Value.dataKeyArray.Contains(key))
                    {
                        task.Value.GetData(hash["newValue"], key);
                    }
                }
               
            }

            // Secret IDs are 1-based. For example, secretID 2 with secretLevel 5 stores 5 at index
            // 1, overwriting the earlier value rather than keeping the highest.
            if (key== "NextSecretLayer") 
            {
                int ID = int.Parse(hash["secretID"].ToString());
                int Level= int.Parse(hash["secretLevel"].ToString());
                TodaySecretRecord[ID - 1] = Level;
            }

            if (key == "ClearAllSecret")
            {
                int ID = int.Parse(hash["secretID"].ToString());
                int Level = int.Parse(hash["secretLevel"].ToString());
                TodaySecretRecord[ID - 1] = Level;
            }
        }


        private void HandleOnServerMessageEvent(string eventName, JsonData data)
        {
           
        }

        /// <summary>
        /// Runs on the account reset event. It resets only when the payload has
        /// "needRefreshCommonData" set to true. The IDictionary cast allows a key check, because a
        /// missing key would otherwise be read directly.
        /// </summary>
        public void HandlerRefreshTask(JsonData json)
        {
            if (((IDictionary)json).Contains("needRefreshCommonData"))
            {
                bool needRefreshCommonData=(bool)json["needRefreshCommonData"];
                if (needRefreshCommonData)
                {
                    ResetGuildTask();
                }
            }
        }





        //重置
        public void ResetGuildTask()
        {
            monsterKillNum = 0;
            guildBossChallengeTimes = 0;
            blueGeniusTimes = 0;
            purpleGeniusTimes = 0;
            goldGeniusTimes = 0;
            fastFightTimes = 0;
            meltenTimes = 0;

            TodaySecretRecord.Clear();
            foreach (var teamSecret in Singleton<SecretStageManager>.Instance.AllSecretInfoList)
            {
                TodaySecretRecord.Add(0);
            }
           
            CurrentGuildTaskDic.Clear();
            FinishedGuildTaskList.Clear();
            for (int i = 1; i <= 3; i++)
            {
                CurrentGuildTaskDic.Add(i, GetRandomTask());
            }

           
            Save();
            SaveTaskList();
        }



        /// <summary>
        /// Feeds a task the counter that matches its type. For Donate and GeniusSend, Para2 1 and 2
        /// pick the first two tiers and any other value picks the third. TeamSecret reads
        /// TodaySecretRecord with Para2 as a 1-based stage ID. Types not listed here get no
        /// refresh.
        /// </summary>
        public void GetTaskData(GuildTaskInfo task)
        {
            switch (task.TheTaskType)
            {
                case GuildTaskType.ChallengeGuildBoss:
                    task.RefreshData(GuildBossChallengeTimes);
                    break;

                case GuildTaskType.Donate:
                    if (task.Para2 == 1)
                    {
                        task.RefreshData(GoldDonateTimes);
                    }
                    else if(task.Para2==2)
                    {
                        task.RefreshData(DiamondDonateTimes);
                    }
                    else
                    {
                        task.RefreshData(UltraDonateTimes);
                    }
                    break;

                case GuildTaskType.GeniusSend:
                    if (task.Para2 == 1)
                    {
                        task.RefreshData(BlueGeniusTimes);
                    }
                    else if (task.Para2 == 2)
                    {
                        task.RefreshData(PurpleGeniusTimes);
                    }
                    else
                    {
                        task.RefreshData(goldGeniusTimes);
                    }
                    break;

                case GuildTaskType.KillMonster:
                    task.RefreshData(MonsterKillNum);
                    break;

                case GuildTaskType.TeamSecret:
                    task.RefreshData(TodaySecretRecord[(int)task.Para2 - 1]);
                    break;

                case GuildTaskType.FastFight:
                    task.RefreshData(FastFightTimes);
                    break;

                case GuildTaskType.Melten:
                    task.RefreshData(MeltenTimes);
                    break;
            }
        }

        /// <summary>
        /// Each counter setter calls Save, so a single increment writes all counters locally and to
        /// the server.
        /// </summary>
        public int MonsterKillNum
        {
            get { return monsterKillNum; }
            set
            {
                monsterKillNum = value;
                Save();
            }
        }

        public int GuildBossChallengeTimes
        {
            get { return guildBossChallengeTimes; }
            set
            {
                guildBossChallengeTimes = value;
                Save();
            }
        }

        public int BlueGeniusTimes
        {
            get { return blueGeniusTimes; }
            set
            {
                blueGeniusTimes = value;
                Save();
            }
        }

        public int PurpleGeniusTimes
        {
            get { return purpleGeniusTimes; }
            set
            {
                purpleGeniusTimes = value;
                Save();
            }
        }

        public int GoldGeniusTimes
        {
            get { return goldGeniusTimes; }
            set
            {
                goldGeniusTimes = value;
                Save();
            }
        }

        /// <summary>
        /// The three donate values are 0 or 1 and come from today's donate level rather than a
        /// stored count. For example, level 2 gives Diamond 1, Gold 0 and Ultra 0.
        /// </summary>
        public int GoldDonateTimes
        {
            get
            {
                if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday==1)
                {
                    return 1;
                }
                return 0;
            }
           
        }
        public int DiamondDonateTimes
        {
            get
            {
                if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday == 2)
                {
                    return 1;
                }
                return 0;
            }
        }
        public int UltraDonateTimes
        {
            get
            {
                if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday == 3)
                {
                    return 1;
                }
                return 0;
            }
        }

        public int FastFightTimes
        {
            get { return fastFightTimes; }
            set
            {
                fastFightTimes = value;
                Save();
            }
        }

        public int MeltenTimes
        {
            get { return meltenTimes; }
            set
            {
                meltenTimes = value;
                Save();
            }
        }

        /// <summary>
        /// The attribute lists other managers' InitLocalData methods by name. This method builds
        /// the templates, collects their data keys, sizes the secret record from the team stage
        /// config, and then draws the first three tasks through InitNewHeroData.
        /// </summary>
        [SingletonDataAttribute("Init", "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData")]
        public override void InitLocalData()
        {
            MonoSingleton<LocalData>.Instance.GuildTaskDataList.ForEach(t => AllGuildTaskList.Add(new GuildTaskInfo(t)));
            foreach (var task in AllGuildTaskList)
            {
                for (int i = 0; i < task.dataKeyArray.Count; i++)
                {
                    GuildTaskKeys.Add(task.dataKeyArray[i]);
                }
            }
            foreach (var teamSecret in MonoSingleton<LocalData>.Instance.TeamStageDataList)
            {
                TodaySecretRecord.Add(0);
            }
            InitNewHeroData();
        }



        /// <summary>
        /// The diamond cost depends on how many refreshes were bought today, so each paid refresh
        /// can change the next price.
        /// </summary>
        public int GuildRefreshPrice
        {
            get
            {
                return Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.GuildTask , Singleton<DailyDataManager>.Instance.GuildTaskRefreshTimes);
            }
        }

        //每日任务次数
        public int GuildDailyTimes
        {
            // Fixed daily cap on claimed tasks, checked against FinishedGuildTaskList in
            // FinishTask.
            get { return 5; }
        }


        

        /// <summary>
        /// Routes both message channels into DataEventHandler. It also ties the account reset event
        /// and the server's daily refresh to the reset logic.
        /// </summary>
        [SingletonDataAttribute("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Stage");
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
           
            
            Singleton<AccountManager>.Instance.ResetEvent += HandlerRefreshTask;
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += HandleOnServerMessageEvent;
            MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += ResetGuildTask;
        }





        //任务领取
        public void FinishTask(GuildTaskInfo task)
        {
            if (FinishedGuildTaskList.Count >= GuildDailyTimes)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_295") );
                return;
            }
            task.FinishTask();
            FinishedGuildTaskList.Add(task);
            var index = 1;
            foreach (var value in CurrentGuildTaskDic)
            {
                if (value.Value.ID==task.ID)
                {
                    index = value.Key;
                }
            }

            CurrentGuildTaskDic[index] = GetRandomTask();
           
            Singleton<MessageManager>.Instance.CastEvent("Data", "ReceiveGuildTask", MMUIHelper.Hash(new object[] { "newValue", index }));
            SaveTaskList();
        }

        [SingletonDataAttribute("NewHeroData")]
        public override void InitNewHeroData()
        {
            CurrentGuildTaskDic.Clear();
            for (int i = 1; i <= 3; i++)
            {
                CurrentGuildTaskDic.Add(i, GetRandomTask());
            }
            TodaySecretRecord.Clear();
            foreach (var teamSecret in MonoSingleton<LocalData>.Instance.TeamStageDataList)
            {
                TodaySecretRecord.Add(0);
            }
        }
        /// <summary>
        /// Paid full reroll. The slots are cleared first, so the old three tasks are not excluded
        /// and can be drawn again. The refresh count goes up, which feeds GuildRefreshPrice next
        /// time.
        /// </summary>
        public void RefreshAllTask()
        {
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, GuildRefreshPrice, LocalizationHelper.FormatString("LOCAL_TEXT_CS_341"), IxviVexDataLog.ConsumeChangeType.RefreshGuildTask))
            {
                CurrentGuildTaskDic.Clear();
                for (int i = 1; i <= 3; i++)
                {
                    CurrentGuildTaskDic.Add(i, GetRandomTask());
                }
                Singleton<DailyDataManager>.Instance.GuildTaskRefreshTimes++;
                SaveTaskList();
                RefreshData();
                Singleton<MessageManager>.Instance.CastEvent("Data", null, null, "RefreshGuildTask");
            }
        }

        //一键刷新
        public int AutoRefreshTask()
        {
            var index = 0;
            if (IsAllThreeStars())
            {
                
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_296"));
                return index;
            }
            while (!IsAllThreeStars())
            {
                if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, GuildRefreshPrice, LocalizationHelper.FormatString("LOCAL_TEXT_CS_341"), IxviVexDataLog.ConsumeChangeType.RefreshGuildTask))
                {
                    // Only slots below level 3 are redrawn. For example, with slot levels 3, 1 and
                    // 2, slots 2 and 3 change and slot 1 keeps its task. A redrawn slot's old task
                    // is still in the dictionary during its own draw, so the same task cannot come
                    // back.
                    for (int i = 1; i <= 3; i++)
                    {
                        if (CurrentGuildTaskDic[i].Level<3)
                        {
                            CurrentGuildTaskDic[i] = GetRandomTask();
                        }
                    }
                    Singleton<DailyDataManager>.Instance.GuildTaskRefreshTimes++;
                    index++;

                    // On the seventh paid round, any slot still below level 3 draws from the
                    // level-3 templates only, so that the loop can end there.
                    if (index==7)
                    {
                        for (int i = 1; i <= 3; i++)
                        {
                            if (CurrentGuildTaskDic[i].Level < 3)
                            {
                                CurrentGuildTaskDic[i] = GetRandomTask(3);
                            }
                        }
                    }
                   
                }
                else
                {
                    break;
                }
            }

            if (index > 0)
            {
                SaveTaskList();
            }
            RefreshData();
            Singleton<MessageManager>.Instance.CastEvent("Data", "AutoRefreshGuildTask");
            return index;
        }


        //检查是不是显示为3星
        private bool IsAllThreeStars()
        {
            foreach (var value in CurrentGuildTaskDic)
            {
                if (value.Value.Level<3)
                {
                    return false;
                }
            }
            return true;
        }


        //设置权重列表
        private GuildTaskInfo GetRandomTask()
        {
            var storedIndex = new List<int>();
            
            var randomObjectList=new List<RandomObject>();
            foreach (var value in CurrentGuildTaskDic)
            {
                storedIndex.Add(value.Value.ID );
            }

            foreach (var task in FinishedGuildTaskList)
            {
                storedIndex.Add(task.ID);
            }
            foreach (var task in AllGuildTaskList)
            {
                if (!storedIndex.Contains(task.ID))
                {
                    RandomObject randomObject=new RandomObject();
                    randomObject.Id = task.ID;
                    randomObject.Weight = task.Weight;
                   
                    if (randomObject.Weight>0)
                    {
                        randomObjectList.Add(randomObject);
                    }
                }
            }
            int randomID = RandomHelper.GetRandomList<RandomObject>(randomObjectList , 1)[0].Id;

           
            return AllGuildTaskList.Find(t => t.ID == randomID).GetCopy();
        }


        /// <summary>
        /// Same exclusions and weight filter as the draw above, limited to templates whose Level
        /// equals the given level.
        /// </summary>
        private GuildTaskInfo GetRandomTask(int level)
        {
            var storedIndex = new List<int>();

            var randomObjectList = new List<RandomObject>();
            foreach (var value in CurrentGuildTaskDic)
            {
                storedIndex.Add(value.Value.ID);
            }

            foreach (var task in FinishedGuildTaskList)
            {
                storedIndex.Add(task.ID);
            }
            foreach (var task in AllGuildTaskList)
            {
                if (!storedIndex.Contains(task.ID)&&task.Level==level)
                {
                    RandomObject randomObject = new RandomObject();
                    randomObject.Id = task.ID;
                    randomObject.Weight = task.Weight;
                    if (randomObject.Weight > 0)
                    {
                        randomObjectList.Add(randomObject);
                    }
                }
            }
            int randomID = RandomHelper.GetRandomList<RandomObject>(randomObjectList, 1)[0].Id;
          
         
            return AllGuildTaskList.Find(t => t.ID == randomID).GetCopy();
        }





        /// <summary>
        /// Asks each active task to update through its GetData with no value and an empty key.
        /// Loads and rerolls call this after the slots change.
        /// </summary>
        public void RefreshData()
        {
            foreach (var task in CurrentGuildTaskDic)
            {
                task.Value.GetData(null, string.Empty);
            }
        }



        /// <summary>
        /// Snapshots all counters into one save object. It is written under "GuildCommonData", the
        /// key Load reads, and also sent to the server.
        /// </summary>
        public void Save()
        {
            var copyInfo = new GuildTaskCommonSaveData();
            copyInfo.monsterKillNum = monsterKillNum;
            copyInfo.guildBossChallengeTimes = guildBossChallengeTimes;
            copyInfo.blueGeniusTimes = blueGeniusTimes;
            copyInfo.purpleGeniusTimes = purpleGeniusTimes;
            copyInfo.goldGeniusTimes = goldGeniusTimes;
            copyInfo.fastFightTimes = fastFightTimes;
            copyInfo.meltenTimes = meltenTimes;
            LocalSaveDataManager.Instance.SaveHeroData("GuildCommonData", copyInfo);


            Singleton<ServerDataManager>.Instance.SaveGuildTaskData(copyInfo);
        }

        /// <summary>
        /// Saves active tasks in dictionary order and finished tasks in list order. They are
        /// written locally under "CurrentData" and "FinishData", which LoadTaskList reads back, and
        /// sent to the server as a pair.
        /// </summary>
        public void SaveTaskList()
        {
            var copyList1= new List<GuildTaskSaveData>();
            foreach (var value in CurrentGuildTaskDic)
            {
                copyList1.Add(value.Value.GetSaveData());
            }

            var copyList2=new List<GuildTaskSaveData>();
            foreach (var info in FinishedGuildTaskList)
            {
                copyList2.Add(info.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("CurrentData", copyList1); ;
            LocalSaveDataManager.Instance.SaveHeroData("FinishData", copyList2);

            Singleton<ServerDataManager>.Instance.SaveGuildTaskList(copyList1, copyList2);
        }


        /// <summary>
        /// Restores the counters from local hero data through their fields, so nothing is saved
        /// again here.
        /// </summary>
        [SingletonDataAttribute("LoadData")]
        public void Load()
        {
            var guildCommonData = LocalSaveDataManager.Instance.LoadHeroData<GuildTaskCommonSaveData>("GuildCommonData");
            monsterKillNum=guildCommonData.monsterKillNum;
            guildBossChallengeTimes = guildCommonData.guildBossChallengeTimes;
            blueGeniusTimes = guildCommonData.blueGeniusTimes;
            purpleGeniusTimes = guildCommonData.purpleGeniusTimes;
            goldGeniusTimes = guildCommonData.goldGeniusTimes;
            fastFightTimes = guildCommonData.fastFightTimes;
            meltenTimes = guildCommonData.meltenTimes;
        }

        /// <summary>
        /// Rebuilds the slots from the saved list, numbering them by position from 1. A saved ID
        /// with no template is skipped but still uses up its slot number.
        /// </summary>
        [SingletonDataAttribute("LoadData")]
        public void LoadTaskList()
        {
            CurrentGuildTaskDic.Clear();
            FinishedGuildTaskList.Clear();

            List<GuildTaskSaveData> curList = LocalSaveDataManager.Instance.LoadHeroDataList<GuildTaskSaveData>("CurrentData");
            List<GuildTaskSaveData> finList = LocalSaveDataManager.Instance.LoadHeroDataList<GuildTaskSaveData>("FinishData");
            if (curList!=null)
            {
                for (int i = 1; i <= curList.Count; i++)
                {
                    GuildTaskInfo task = AllGuildTaskList.Find(t => t.ID == curList[i - 1].ID);
                    if (task != null)
                    {
                        CurrentGuildTaskDic.Add(i, task.GetCopy());
                    }
                   
                }
              
            }

            // Fewer than three restored tasks means all three slots are redrawn and saved. For
            // example, if the second of three saved IDs is gone, keys 1 and 3 remain, the count is
            // 2, and every slot is replaced.
            if (CurrentGuildTaskDic.Count<3)
            {
                CurrentGuildTaskDic.Clear();
                for (int i = 1; i <= 3; i++)
                {
                    CurrentGuildTaskDic.Add(i, GetRandomTask());
                }
                SaveTaskList();
            }

            // Finished tasks are restored only after the check above, so a redraw at that point
            // does not exclude them.
            if (finList !=null)
            {
                for (int i = 0; i < finList.Count; i++)
                {
                    GuildTaskInfo task = AllGuildTaskList.Find(t => t.ID == finList[i].ID);
                    if (task != null)
                    {
                        FinishedGuildTaskList.Add(task.GetCopy());
                    }
                    
                }
               
            }
            RefreshData();
        }

        /// <summary>
        /// Overwrites the counters with the server's copy only when both JSON levels are present.
        /// The inner entry is a JSON string that is deserialized separately.
        /// </summary>
        public void LoadServer(JsonData data)
        {
            var guildTaskCommonData = data["guildTaskCommonData"];
            if (guildTaskCommonData!=null)
            {
                if (guildTaskCommonData["GuildCommonData"]!=null)
                {
                    var info =
                   JsonHelper.Deserialize<GuildTaskCommonSaveData>(guildTaskCommonData["GuildCommonData"].ToString());
                    monsterKillNum = info.monsterKillNum;
                    guildBossChallengeTimes = info.guildBossChallengeTimes;
                    blueGeniusTimes = info.blueGeniusTimes;
                    purpleGeniusTimes = info.purpleGeniusTimes;
                    goldGeniusTimes = info.goldGeniusTimes;
                    fastFightTimes = info.fastFightTimes;
                    meltenTimes = info.meltenTimes;
                }
            }
        }

        /// <summary>
        /// Server version of LoadTaskList. The slots and the finished list are cleared and rebuilt
        /// only when "guildTaskListData" is present. The same rule applies: fewer than three
        /// matched tasks means a full redraw and save.
        /// </summary>
        public void LoadListFromServer(JsonData data)
        {
            var guildTaskListData = data["guildTaskListData"];
            if (guildTaskListData != null)
            {
                CurrentGuildTaskDic.Clear();
                FinishedGuildTaskList.Clear();

                List<GuildTaskSaveData> curList = JsonHelper.JsonToClasses<GuildTaskSaveData>(guildTaskListData["CurrentData"].ToString()); 

                if (curList != null)
                {
                    for (int i = 1; i <= curList.Count; i++)
                    {
                        GuildTaskInfo task = AllGuildTaskList.Find(t => t.ID == curList[i - 1].ID);
                        if (task != null)
                        {
                            CurrentGuildTaskDic.Add(i, task.GetCopy());
                        }

                    }

                }

                if (CurrentGuildTaskDic.Count < 3)
                {
                    CurrentGuildTaskDic.Clear();
                    for (int i = 1; i <= 3; i++)
                    {
                        CurrentGuildTaskDic.Add(i, GetRandomTask());
                    }
                    SaveTaskList();
                }

                List<GuildTaskSaveData> finList = JsonHelper.JsonToClasses<GuildTaskSaveData>(guildTaskListData["FinishData"].ToString());
                if (finList != null)
                {
                    for (int i = 0; i < finList.Count; i++)
                    {
                        GuildTaskInfo task = AllGuildTaskList.Find(t => t.ID == finList[i].ID);
                        if (task != null)
                        {
                            FinishedGuildTaskList.Add(task.GetCopy());
                        }

                    }

                }
            }
           
           
            
            // Runs even when the server sent no task list, so the tasks already held still get
            // refreshed.
            RefreshData();

        }
    }
}

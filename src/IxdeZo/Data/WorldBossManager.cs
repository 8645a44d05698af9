/*
 * Holds the world boss table and the player's world boss progress, and drives the fight through
 * server requests. InitLocalData turns each WorldBossData row from LocalData into a WorldBossInfo.
 * OpenBaseWindow and StartWorldBossFight send requests, and OnServerMessage handles the replies,
 * refreshing state in DealBossData before opening windows or starting the fight. When the Stage
 * channel reports WorldBossClear, the last fight's damage is uploaded and the reply grants the
 * attend rewards. Courage essence and kill-reward flags are saved both locally and to the server,
 * and can be reloaded from either.
 */
namespace IxdeZo.Data
{
    #region

    using System;
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;
    using FensaVel.UI;
    using IxdeZo.Utils;
    using UnityEngine;
    using XLua;

    #endregion

    #region OnePage

    /// <summary>
    /// One row of the world boss table as read from LocalData; WorldBossInfo copies it field by
    /// field.
    /// </summary>
    [Serializable]
    public class WorldBossData
    {
        #region Fields

        public int LevelID;
        public int BossIDInAllList;
        public int BossLevel;
        public string PrizeType1;
        public int PrizeValue1;
        public int PrizeID1;
        public string PrizeType2;
        public int PrizeValue2;
        public int PrizeID2;
        public int UltraID;
        #endregion //Fields
    }

    #endregion //OnePage

    #region OnePage

    [LuaCallCSharp]
    [Hotfix]
    public class WorldBossInfo : MonoBehaviour
    {
        /// <summary>
        /// PrizeValue1 and PrizeValue2 are held as ObscuredInt from the anti-cheat library; the
        /// other fields keep their plain types.
        /// </summary>
        public WorldBossInfo(WorldBossData data)
        {
            LevelID = data.LevelID;
            BossLevel = data.BossLevel;
            BossIDInAllList = data.BossIDInAllList;

            PrizeID1 = data.PrizeID1;
            PrizeType1 = data.PrizeType1;
            PrizeValue1 = data.PrizeValue1;

            PrizeID2 = data.PrizeID2;
            PrizeType2 = data.PrizeType2;
            PrizeValue2 = data.PrizeValue2;
            UltraID = data.UltraID;
        }

        #region Properties

        public int LevelID { get; private set; }

        public int BossIDInAllList { get; private set; }

        public int BossLevel { get; private set; }

        public string PrizeType1 { get; private set; }

        public ObscuredInt PrizeValue1 { get; private set; }

        public int PrizeID1 { get; private set; }

        public string PrizeType2 { get; private set; }

        public ObscuredInt PrizeValue2 { get; private set; }
        public int PrizeID2 { get; private set; }

        public int UltraID { get; private set; }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Finds the monster whose ID equals BossIDInAllList, takes GetCopy of it, and sets scale
        /// 1.0 and BossLevel on the result. Find returns null when no monster matches, so
        /// BossIDInAllList must exist in MonsterList.
        /// </summary>
        public MonsterInfo GetWorldBoss()
        {
            MonsterInfo _boss =
                Singleton<MonsterManager>.Instance.MonsterList.Find(m => (m.ID == BossIDInAllList)).GetCopy();
            _boss.SetBossScale(1.0f);
            _boss.SetLevel(BossLevel);
            return _boss;
        }
        #endregion //Methods
    }

    #endregion //OnePage

    #region WorldBossManager

    /// <summary>
    /// The world boss: the boss now and its HP, the player's damage and courage essence, fighting
    /// it, its leaderboard and the kill rewards claimed.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class WorldBossManager : Singleton<WorldBossManager>
    {
        /// <summary>
        /// Filled from LocalData by InitLocalData; DealBossData searches it by LevelID.
        /// </summary>
        public List<WorldBossInfo> AllWorldBossInfoList = new List<WorldBossInfo>();
        /// <summary>
        /// Null until a server reply names a boss whose LevelID is in AllWorldBossInfoList. While
        /// it is null, a WorldBossClear uploads no damage.
        /// </summary>
        public WorldBossInfo CurSelectWorldBoss;
        public WorldBossSimpleData CurWorldBossData;
        public List<WorldAttenderInfo> AttenderRankList = new List<WorldAttenderInfo>();

        /// <summary>
        /// Claimed flags of the kill rewards, index n - 1 for boss level n.
        /// </summary>
        public List<bool> BossKillPrizeRecordList = new List<bool>();

        /// <summary>
        /// Replaced from each server reply; StageStateManager passes it to DealEncourageBuff when
        /// the world boss is created.
        /// </summary>
        public int EncourageCount;

        /// <summary>
        /// Damage the main hero dealt in the running fight, and in all fights of today.
        /// </summary>
        public long LastFightDamageCount;
        public long MyTotalDamage;

        private ObscuredInt myCourageEssenceNumber;

        /// <summary>
        /// Setting through the property broadcasts the old and new values as a CourageEssence Data
        /// event and saves at once. InitNewHeroData and LoadSaveData write the field directly, so
        /// they do neither.
        /// </summary>
        public ObscuredInt MyCourageEssenceNumber
        {
            get { return myCourageEssenceNumber; }
            set
            {
                int oldValue = myCourageEssenceNumber;
                myCourageEssenceNumber = value;
                Singleton<MessageManager>.Instance.CastEvent("Data", oldValue, (int)value, "CourageEssence");
                SaveWorldBossModuleCommonData();
            }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.MonsterManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // Cleared first so that calling it again does not duplicate entries.
            AllWorldBossInfoList.Clear();
            foreach (WorldBossData data in MonoSingleton<LocalData>.Instance.WorldBossDataList)
            {
                AllWorldBossInfoList.Add(new WorldBossInfo(data));
            }
        }

        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<MessageManager>.Instance.AddListener(StageEventHandler, "Stage");
        }

        [SingletonData("NewHeroData", new string[0])]
        public override void InitNewHeroData()
        {
            // Resets the per-hero values without saving; the stored data changes only at the next
            // save.
            myCourageEssenceNumber = 0;
            BossKillPrizeRecordList.Clear();
            EncourageCount = 0;
            LastFightDamageCount = 0;
            MyTotalDamage = 0;
            CurWorldBossData = null;
        }

        public void SaveWorldBossModuleCommonData()
        {
            // Flags are stored as 1 or 0, so [true, false] becomes [1, 0]. LoadSaveData reverses
            // this, reading any non-zero value as true.
            WorldBossModuleSaveData saveData = new WorldBossModuleSaveData { MyCourageMedalNumber = myCourageEssenceNumber };
            foreach (bool record in BossKillPrizeRecordList)
            {
                saveData.BossKillPrizeRecordList.Add(record ? 1 : 0);
            }
            LocalSaveDataManager.Instance.SaveHeroData("_WorldBossModuleData", saveData);
            // The same data goes to the local hero save under _WorldBossModuleData and to the
            // server.
            Singleton<ServerDataManager>.Instance.SaveWorldBossData(saveData);
        }

        [SingletonData("LoadData", new string[0])]
        public void LoadWorldBossModuleCommonData()
        {
            LoadSaveData(LocalSaveDataManager.Instance.LoadHeroData<WorldBossModuleSaveData>("_WorldBossModuleData"));
        }

        public void LoadWorldBossModuleCommonDataFromServer(LitJson.JsonData data)
        {
            // A reply without saveWorldBossData leaves the current values untouched. When the key
            // is present, int.Parse and the JSON deserializer throw on malformed values.
            if (!data.ContainsKey("saveWorldBossData"))
            {
                return;
            }
            LitJson.JsonData record = data["saveWorldBossData"];
            WorldBossModuleSaveData saveData = new WorldBossModuleSaveData
            {
                MyCourageMedalNumber = int.Parse(record["myCourageEssence"].ToString()),
                BossKillPrizeRecordList = JsonHelper.Deserialize<System.Collections.Generic.List<int>>(record["killRewardRecord"].ToString())
            };
            LoadSaveData(saveData);
        }

        private void LoadSaveData(WorldBossModuleSaveData saveData)
        {
            // A null save keeps the current values; a null flag list leaves the list empty after
            // the clear.
            if (saveData == null)
            {
                return;
            }
            myCourageEssenceNumber = saveData.MyCourageMedalNumber;
            BossKillPrizeRecordList.Clear();
            if (saveData.BossKillPrizeRecordList != null)
            {
                foreach (int record in saveData.BossKillPrizeRecordList)
                {
                    BossKillPrizeRecordList.Add(record != 0);
                }
            }
        }

        /// <summary>
        /// Asks for the world boss's state; the reply opens the world boss window.
        /// </summary>
        public void OpenBaseWindow()
        {
            // The reply is handled in OnServerMessage, which opens the window or refreshes it if
            // it is already open.
            Send("getWorldBossData", new LitJson.JsonData());
        }

        public void StartWorldBossFight()
        {
            // Sends nothing when StageShell reports that no challenge is available.
            if (!IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.GetChallengeAvailable())
            {
                return;
            }
            Send("startWorldBossFight", new LitJson.JsonData());
        }

        private static void Send(string eventName, LitJson.JsonData data)
        {
            // Every request carries the current hero's UUID, and the event name is also passed as
            // the last argument to ServerManager.Send.
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send(eventName, data, eventName);
        }

        private void StageEventHandler(string key, System.Collections.Hashtable hash)
        {
            // Reports LastFightDamageCount, which is reset to 0 when the fight starts, keyed by
            // the selected boss's LevelID.
            if (key == "WorldBossClear" && CurSelectWorldBoss != null)
            {
                LitJson.JsonData data = new LitJson.JsonData();
                data["BossID"] = CurSelectWorldBoss.LevelID;
                data["Damage"] = LastFightDamageCount;
                Send("uploadWorldBossDamage", data);
            }
        }

        /// <summary>
        /// Reads "bossData" (the boss now, its HP, the player's total damage and encouragements)
        /// and the optional "rankList".
        /// </summary>
        private void DealBossData(LitJson.JsonData data)
        {
            // Expects bossData in every reply of the three handled events. A missing rankList
            // keeps the previous ranking instead of clearing it.
            LitJson.JsonData boss = data["bossData"];
            CurWorldBossData = new WorldBossSimpleData(boss);
            // CurSelectWorldBoss becomes null when no table entry has the reply's BossID.
            CurSelectWorldBoss = AllWorldBossInfoList.Find(b => b.LevelID == CurWorldBossData.BossID);
            MyTotalDamage = long.Parse(boss["MyTotalDamage"].ToString());
            EncourageCount = int.Parse(boss["EncourageCount"].ToString());
            if (data.ContainsKey("rankList"))
            {
                AttenderRankList.Clear();
                LitJson.JsonData list = data["rankList"];
                for (int i = 0; i < list.Count; i++)
                {
                    AttenderRankList.Add(new WorldAttenderInfo(list[i]));
                }
            }
        }

        private void OnServerMessage(string eventName, LitJson.JsonData data)
        {
            // Only the three world boss events are handled; replies to other requests on the
            // shared server event are ignored.
            if (eventName != "getWorldBossData" && eventName != "startWorldBossFight" && eventName != "uploadWorldBossDamage")
            {
                return;
            }
            // A failed reply shows its error and returns before DealBossData, so no state changes.
            if (!(bool)data["isSuccess"])
            {
                MessageHelper.ShowShortMessage(data["error"].ToString());
                return;
            }
            DealBossData(data);
            switch (eventName)
            {
                case "getWorldBossData":
                    // A window that is already open is refreshed through an event instead of being
                    // opened again.
                    if (Singleton<MMUIManager>.Instance.IsWindowOpen("WorldBossWindow"))
                    {
                        Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshWorldBossData");
                    }
                    else
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow("WorldBossWindow");
                    }
                    break;
                case "startWorldBossFight":
                    // The damage counter restarts before the fight begins, so the later upload
                    // covers only this fight.
                    LastFightDamageCount = 0;
                    IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.StartWorldBossFight();
                    Singleton<MMUIManager>.Instance.CloseWindow("WorldBossWindow");
                    Singleton<MMUIManager>.Instance.OpenWindow("FightWindow");
                    break;
                case "uploadWorldBossDamage":
                    System.Collections.Generic.List<CommonRewardData> rewardList = new System.Collections.Generic.List<CommonRewardData>();
                    // Grants each row of the attend reward table. Enum.Parse throws if a
                    // RewardType string is not a CommonRewardType name.
                    foreach (WorldBossAttendRewardData reward in MonoSingleton<LocalData>.Instance.WorldBossAttendRewardDataList)
                    {
                        CommonRewardType type = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), reward.RewardType);
                        rewardList.Add(RewardHelper.GetCommonReward(type, reward.RewardID, reward.RewardNum));
                    }
                    RewardHelper.GetReward(rewardList, RewardSourceType.Other);
                    RewardHelper.ShowCommonRewardPopup(rewardList);
                    Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshWorldBossData");
                    break;
            }
        }
    }

    #endregion //WorldBossManager
}

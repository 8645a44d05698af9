/*
 * Keeps the client-side state of the guild battle mode and links the battle windows to the server.
 * Each request method sends a JSON message under an event name, and OnServerMessage sends the
 * reply with that same name to a parser. The parser fills the shared fields, such as scores,
 * encourage counts, the ten-building MapInfo and the log lists, and then opens or refreshes a
 * window or casts an event. The basic-data reply decides, from the battle state and IsEnlisted,
 * which stage request comes next. It also restarts a countdown that fetches basic data again when
 * it reaches zero, so the cycle repeats with each state. InitLocalData must run before the stage
 * parsers, because building updates only replace entries already present in AllBuildsInfo.
 */
namespace IxdeZo.Data
{
    using CodeStage.AntiCheat.ObscuredTypes;
    using IxdeZo.Stage;
    using IxdeZo.Utils;
    using LitJson;
    using FensaVel;
    using FensaVel.Helper;
    using FensaVel.UI;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using XLua;

    /// <summary>
    /// Singleton holding the guild battle state for the current hero; the XLua attributes register
    /// it for Lua calls and stateless hotfix patching.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No), XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class GuildBattleManager : Singleton<GuildBattleManager>
    {
        /// <summary>
        /// UUIDs sent by UploadEnlistInfoToServer, each as a {UUID} object; nothing in this class
        /// adds to or removes from it.
        /// </summary>
        public List<string> EnlistChosenList = new List<string>();
        /// <summary>
        /// Rebuilt from LocalData in InitLocalData; the cost and bonus lookups scan it in order and
        /// use the first entry whose CurEncourageTime equals the relevant encourage count.
        /// </summary>
        public List<GuildBattleEncourageInfo> EncourageInfoList = new List<GuildBattleEncourageInfo>();
        public List<GuildBattleResultRewardInfo> ResultRewardInfoList = new List<GuildBattleResultRewardInfo>();
        /// <summary>
        /// Replaced by RefreshCounter each time basic battle data arrives.
        /// </summary>
        public TimeCounter CurrentCounter;
        /// <summary>
        /// Backing field for MySoulCoinNumber; InitNewHeroData writes it directly, so no SoulCoin
        /// event fires on reset.
        /// </summary>
        private ObscuredInt mySoulCoinNumber;
        /// <summary>
        /// Ten entries added by InitLocalData, one per building ID 1 to 10; UpdataAllBuildsInfo
        /// swaps entries by ID, so positions stay fixed.
        /// </summary>
        public List<BuildingDetailInfo> AllBuildsInfo = new List<BuildingDetailInfo>();
        /// <summary>
        /// Reset to zero when an attack starts and sent as text with the attack result.
        /// </summary>
        public ObscuredDouble LastFightDamageCount;
        /// <summary>
        /// Set by SetEnemyBuildBonus and added on top of the encourage bonus in GetEnemyAtkBonus.
        /// </summary>
        public float CurEnemyAtkBuildBonus;
        /// <summary>
        /// Set by SetEnemyBuildBonus and added on top of the encourage bonus in GetEnemyHPBonus.
        /// </summary>
        public float CurEnemyHPBuildBonus;
        /// <summary>
        /// Opponent built by DealPlayerDetailInfo; EndBattleFight reads its HeroUUID, so it must be
        /// set before a fight ends.
        /// </summary>
        public PvpHeroInfo TempPlayerBattleInfo;
        public ObscuredInt MyScore;
        public ObscuredInt MyGuildRank;
        public ObscuredInt MyGuildMMR;
        public BattleStateEnum CurrentBattleState;
        /// <summary>
        /// Seconds left in the current state, as sent by the server; RefreshCounter starts the
        /// countdown from it.
        /// </summary>
        public int CurrentRemainSecond;
        public bool IsEnlisted;
        /// <summary>
        /// Used as the key into EncourageInfoList for the attack cost and bonus; the server sends
        /// the new value after each attack encourage.
        /// </summary>
        public int CurrentDMGEncourageCount;
        /// <summary>
        /// Used as the key into EncourageInfoList for the HP cost and bonus; the server sends the
        /// new value after each HP encourage.
        /// </summary>
        public int CurrentHPEncourageCount;
        /// <summary>
        /// Rebuilt on every fight or prepare stage reply from each element's UUID field.
        /// </summary>
        public List<string> AllAttenderUUIDList = new List<string>();
        public MapInfo MapInfo;
        public BattleBrief CurrentBattleBrief = new BattleBrief();
        public int MyAttackChanceRemain;
        public int EnemyHPEncourageCount;
        public int EnemyDMGEncourageCount;
        /// <summary>
        /// Filled field by field by DealRestStageData; the same object is reused, so its
        /// LastBattleBrief must already exist.
        /// </summary>
        public GuildBattleLastReportInfo LastBattleReprtInfo = new GuildBattleLastReportInfo();
        public List<GuildBattleLastReportLog> LastBattleLogList = new List<GuildBattleLastReportLog>();
        public List<EncourageLog> EncourageLogList = new List<EncourageLog>();

        /// <summary>
        /// Setting the value casts a "Data"/"SoulCoin" event that carries both the old and the new
        /// amount, so listeners can show the change.
        /// </summary>
        public ObscuredInt MySoulCoinNumber
        {
            get
            {
                return this.mySoulCoinNumber;
            }
            set
            {
                // The old value is captured before the field is overwritten, or the event could
                // not report it.
                int mySoulCoinNumber = this.mySoulCoinNumber;
                this.mySoulCoinNumber = value;
                // The payload is built from alternating key and value arguments.
                Singleton<MessageManager>.Instance.CastEvent("Data", "SoulCoin", MMUIHelper.Hash(new object[] { "oldValue", mySoulCoinNumber, "newValue", value }));
            }
        }

        /// <summary>
        /// Resets the map to placeholders, then adds all ten buildings to AllBuildsInfo in the
        /// order O barrack, camp, castle, smithy, watch tower, then the same for E. The encourage
        /// and result-reward lists are then rebuilt from LocalData. The Adds do not clear
        /// AllBuildsInfo first, unlike the two lists below.
        /// </summary>
        [SingletonData("Init", new string[0])]
        public override void InitLocalData()
        {
            // Must come first: the Adds below read MapInfo slots, which are only filled once
            // SetBuildsInfoEmpty creates a new MapInfo.
            this.SetBuildsInfoEmpty();
            this.AllBuildsInfo.Add(this.MapInfo.OBarrackInfo);
            this.AllBuildsInfo.Add(this.MapInfo.OCampInfo);
            this.AllBuildsInfo.Add(this.MapInfo.OCastleInfo);
            this.AllBuildsInfo.Add(this.MapInfo.OSmithyInfo);
            this.AllBuildsInfo.Add(this.MapInfo.OWatchTowerInfo);
            this.AllBuildsInfo.Add(this.MapInfo.EBarrackInfo);
            this.AllBuildsInfo.Add(this.MapInfo.ECampInfo);
            this.AllBuildsInfo.Add(this.MapInfo.ECastleInfo);
            this.AllBuildsInfo.Add(this.MapInfo.ESmithyInfo);
            this.AllBuildsInfo.Add(this.MapInfo.EWatchTowerInfo);
            // Cleared before refilling so repeated initialisation does not duplicate table rows.
            this.EncourageInfoList.Clear();
            foreach (GuildBattleEncourageData data in MonoSingleton<LocalData>.Instance.GuildBattleEncourageDataList)
            {
                this.EncourageInfoList.Add(new GuildBattleEncourageInfo(data));
            }
            this.ResultRewardInfoList.Clear();
            foreach (GuildBattleResultRewardData data2 in MonoSingleton<LocalData>.Instance.GuildBattleResultRewardDataList)
            {
                this.ResultRewardInfoList.Add(new GuildBattleResultRewardInfo(data2));
            }
        }

        [SingletonData("NewHeroData", new string[0])]
        public override void InitNewHeroData()
        {
            this.mySoulCoinNumber = 0;
        }

        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            // Every call adds one more subscription, and each subscription handles each server
            // reply once.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += new ServerManager.OnServerMessageDelegate(this.OnServerMessage);
        }

        /// <summary>
        /// Parses the basic battle data, restarts the countdown and chooses the next step. Each
        /// value goes through ToString and then Parse, so a malformed number or bool throws and
        /// stops the method before routing.
        /// </summary>
        private void DealBasicBattleData(JsonData data)
        {
            this.MyScore = int.Parse(data["myScore"].ToString());
            this.MyGuildMMR = int.Parse(data["myGuildMMR"].ToString());
            this.MyGuildRank = int.Parse(data["myGuildRank"].ToString());
            this.CurrentRemainSecond = int.Parse(data["currentRemainSecond"].ToString());
            this.IsEnlisted = bool.Parse(data["isEnlisted"].ToString());
            this.CurrentDMGEncourageCount = int.Parse(data["curAtkEncCount"].ToString());
            this.CurrentHPEncourageCount = int.Parse(data["curHPEncCount"].ToString());
            // Assigned through the property rather than the backing field, so the SoulCoin event
            // fires.
            this.MySoulCoinNumber = int.Parse(data["mySoulCoinNumber"].ToString());
            // Enum.Parse matches a member name, case-sensitively, or a numeric string; an unknown
            // name throws.
            this.CurrentBattleState = (BattleStateEnum)Enum.Parse(typeof(BattleStateEnum), data["currentState"].ToString());
            // Restarted before routing, so the timer shows the new remaining time even while a
            // stage request is still pending.
            this.RefreshCounter();
            // Enlisting and Matching open the main window at once. Fighting, WaitingNext and
            // Preparing first fetch stage data when IsEnlisted is true, and the main window then
            // opens from that reply. For example, Fighting with IsEnlisted true calls
            // GetFightStageInfo, then DealFightStageData runs, then OpenMainUIWindow. With
            // IsEnlisted false, the main window opens directly. A state with no case opens
            // nothing.
            switch (this.CurrentBattleState)
            {
                case BattleStateEnum.Enlisting:
                    this.OpenMainUIWindow();
                    break;

                case BattleStateEnum.Matching:
                    this.OpenMainUIWindow();
                    break;

                case BattleStateEnum.Fighting:
                    if (this.IsEnlisted)
                    {
                        this.GetFightStageInfo();
                        break;
                    }
                    this.OpenMainUIWindow();
                    break;

                case BattleStateEnum.WaitingNext:
                    if (this.IsEnlisted)
                    {
                        this.GetReportStageInfo();
                        break;
                    }
                    this.OpenMainUIWindow();
                    break;

                case BattleStateEnum.Preparing:
                    if (this.IsEnlisted)
                    {
                        this.GetPrepareStageInfo();
                        break;
                    }
                    this.OpenMainUIWindow();
                    break;
            }
        }

        /// <summary>
        /// Fills attack chances, enemy encourage counts and the current battle brief, then rebuilds
        /// the map. All ten slots are reset to placeholders, and each building in mapInfoDataList
        /// then overwrites the slot for its buildID. A building missing from the list keeps its
        /// placeholder in MapInfo.
        /// </summary>
        private void DealFightStageData(JsonData data)
        {
            this.MyAttackChanceRemain = int.Parse(data["myChanceRemain"].ToString());
            this.EnemyHPEncourageCount = int.Parse(data["enemyHPEncCount"].ToString());
            this.EnemyDMGEncourageCount = int.Parse(data["enemyAtkEncCount"].ToString());
            this.CurrentBattleBrief.EnemyGuildIconID = int.Parse(data["enemyIconID"].ToString());
            this.CurrentBattleBrief.OurGuildIconID = int.Parse(data["ourIconID"].ToString());
            this.CurrentBattleBrief.EnemyGuildName = data["enemyName"].ToString();
            this.CurrentBattleBrief.OurGuildName = data["ourName"].ToString();
            this.CurrentBattleBrief.EnemyDistrict = int.Parse(data["enemyDis"].ToString());
            this.CurrentBattleBrief.OurDistrict = int.Parse(data["ourDis"].ToString());
            this.CurrentBattleBrief.EnemyGuardRemain = int.Parse(data["enemyGuardRemain"].ToString());
            this.CurrentBattleBrief.OurGuardRemain = int.Parse(data["ourGuardRemain"].ToString());
            this.CurrentBattleBrief.EnemyScore = int.Parse(data["enemyScore"].ToString());
            this.CurrentBattleBrief.OurScore = int.Parse(data["ourScore"].ToString());
            // Resetting before the loop keeps buildings left out of this reply from carrying over
            // data from an earlier reply in MapInfo.
            this.SetBuildsInfoEmpty();
            JsonData data2 = data["mapInfoDataList"];
            for (int i = 0; i < data2.Count; i++)
            {
                JsonData data3 = data2[i];
                // The building type comes from the JSON; the slot below is chosen by ID alone, so
                // type and ID are not checked against each other.
                BuildingTypeEnum buildingType = (BuildingTypeEnum)Enum.Parse(typeof(BuildingTypeEnum), data3["buildType"].ToString());
                int buildID = int.Parse(data3["buildID"].ToString());
                List<GuardPlayerInfo> guardInfos = new List<GuardPlayerInfo>();
                JsonData data5 = data3["guardDataList"];
                for (int j = 0; j < data5.Count; j++)
                {
                    JsonData data6 = data5[j];
                    GuardPlayerInfo item = new GuardPlayerInfo(data6);
                    guardInfos.Add(item);
                }
                BuildingDetailInfo info = new BuildingDetailInfo(buildingType, buildID, guardInfos);
                // IDs 1 to 5 fill the O slots and 6 to 10 the E slots in the order camp, watch
                // tower, barrack, smithy, castle, which matches SetBuildsInfoEmpty. An ID outside
                // 1 to 10 fills no slot.
                switch (info.BuildingID)
                {
                    case 1:
                        this.MapInfo.OCampInfo = info;
                        break;

                    case 2:
                        this.MapInfo.OWatchTowerInfo = info;
                        break;

                    case 3:
                        this.MapInfo.OBarrackInfo = info;
                        break;

                    case 4:
                        this.MapInfo.OSmithyInfo = info;
                        break;

                    case 5:
                        this.MapInfo.OCastleInfo = info;
                        break;

                    case 6:
                        this.MapInfo.ECampInfo = info;
                        break;

                    case 7:
                        this.MapInfo.EWatchTowerInfo = info;
                        break;

                    case 8:
                        this.MapInfo.EBarrackInfo = info;
                        break;

                    case 9:
                        this.MapInfo.ESmithyInfo = info;
                        break;

                    case 10:
                        this.MapInfo.ECastleInfo = info;
                        break;
                }
                // Keeps the AllBuildsInfo entry with the same ID in step with the slot just
                // written.
                this.UpdataAllBuildsInfo(info);
            }
            this.AllAttenderUUIDList.Clear();
            JsonData data7 = data["attenderUUIDList"];
            for (int k = 0; k < data7.Count; k++)
            {
                string item = data7[k]["UUID"].ToString();
                this.AllAttenderUUIDList.Add(item);
            }
        }

        /// <summary>
        /// Copies the last battle summary into LastBattleReprtInfo; the getReportStageInfo handler
        /// opens the main window afterwards.
        /// </summary>
        private void DealRestStageData(JsonData data)
        {
            this.LastBattleReprtInfo.LastBattleBrief.EnemyGuildIconID = int.Parse(data["enemyIconID"].ToString());
            this.LastBattleReprtInfo.LastBattleBrief.OurGuildIconID = int.Parse(data["ourIconID"].ToString());
            this.LastBattleReprtInfo.LastBattleBrief.EnemyGuildName = data["enemyName"].ToString();
            this.LastBattleReprtInfo.LastBattleBrief.OurGuildName = data["ourName"].ToString();
            this.LastBattleReprtInfo.LastBattleBrief.EnemyDistrict = int.Parse(data["enemyDis"].ToString());
            this.LastBattleReprtInfo.LastBattleBrief.OurDistrict = int.Parse(data["ourDis"].ToString());
            this.LastBattleReprtInfo.LastBattleBrief.EnemyGuardRemain = int.Parse(data["enemyGuardRemain"].ToString());
            this.LastBattleReprtInfo.LastBattleBrief.OurGuardRemain = int.Parse(data["ourGuardRemain"].ToString());
            this.LastBattleReprtInfo.LastBattleBrief.EnemyScore = int.Parse(data["enemyScore"].ToString());
            this.LastBattleReprtInfo.LastBattleBrief.OurScore = int.Parse(data["ourScore"].ToString());
            this.LastBattleReprtInfo.MyGuildMMRDelta = int.Parse(data["guildMMRDelta"].ToString());
            this.LastBattleReprtInfo.BestName = data["bestName"].ToString();
            this.LastBattleReprtInfo.BestScore = int.Parse(data["bestScore"].ToString());
            this.LastBattleReprtInfo.EncName = data["encName"].ToString();
            this.LastBattleReprtInfo.EncCost = int.Parse(data["encCost"].ToString());
            // The result name must match a BattleResultEnum member; otherwise Enum.Parse throws
            // before the refresh event is cast.
            this.LastBattleReprtInfo.Result = (BattleResultEnum)Enum.Parse(typeof(BattleResultEnum), data["result"].ToString());
            // Cast only after every field is written, so listeners read a complete report.
            Singleton<MessageManager>.Instance.CastEvent("Data", "reportInfoRefresh");
        }

        /// <summary>
        /// Rebuilds the fight log list and then opens the report popup, so the popup finds the full
        /// list when it opens.
        /// </summary>
        private void DealLastDetailReportData(JsonData data)
        {
            JsonData data2 = data["fightLogList"];
            this.LastBattleLogList.Clear();
            for (int i = 0; i < data2.Count; i++)
            {
                JsonData data3 = data2[i];
                GuildBattleLastReportLog item = new GuildBattleLastReportLog {
                    OurName = data3["ourName"].ToString(),
                    EnemyName = data3["enemyName"].ToString(),
                    IsOurAttack = bool.Parse(data3["isOurAttack"].ToString()),
                    IsOurSuccess = bool.Parse(data3["isOurSuccess"].ToString()),
                    GetScore = int.Parse(data3["getScore"].ToString()),
                    FightTime = TimeHelper.TimeStampToDateTime(data3["fightTime"].ToString())
                };
                this.LastBattleLogList.Add(item);
            }
            Singleton<MMUIManager>.Instance.OpenWindow("GuildBattleReportPopup");
        }

        /// <summary>
        /// Rebuilds the map from prepare stage data and the attender list; it leaves the brief and
        /// the counts alone. Here only IDs 1 to 5 have a MapInfo slot, so any other ID updates
        /// AllBuildsInfo alone. The replies to guard placement and guard retreat reuse this parser.
        /// </summary>
        private void DealPrepareStageData(JsonData data)
        {
            this.SetBuildsInfoEmpty();
            JsonData data2 = data["mapInfoDataList"];
            for (int i = 0; i < data2.Count; i++)
            {
                JsonData data3 = data2[i];
                BuildingTypeEnum buildingType = (BuildingTypeEnum)Enum.Parse(typeof(BuildingTypeEnum), data3["buildType"].ToString());
                int buildID = int.Parse(data3["buildID"].ToString());
                List<GuardPlayerInfo> guardInfos = new List<GuardPlayerInfo>();
                JsonData data5 = data3["guardDataList"];
                for (int j = 0; j < data5.Count; j++)
                {
                    JsonData data6 = data5[j];
                    GuardPlayerInfo item = new GuardPlayerInfo(data6);
                    guardInfos.Add(item);
                }
                BuildingDetailInfo info = new BuildingDetailInfo(buildingType, buildID, guardInfos);
                switch (info.BuildingID)
                {
                    case 1:
                        this.MapInfo.OCampInfo = info;
                        break;

                    case 2:
                        this.MapInfo.OWatchTowerInfo = info;
                        break;

                    case 3:
                        this.MapInfo.OBarrackInfo = info;
                        break;

                    case 4:
                        this.MapInfo.OSmithyInfo = info;
                        break;

                    case 5:
                        this.MapInfo.OCastleInfo = info;
                        break;
                }
                this.UpdataAllBuildsInfo(info);
            }
            this.AllAttenderUUIDList.Clear();
            JsonData data7 = data["attenderUUIDList"];
            for (int k = 0; k < data7.Count; k++)
            {
                string item = data7[k]["UUID"].ToString();
                this.AllAttenderUUIDList.Add(item);
            }
        }

        /// <summary>
        /// Builds the opponent from the HeroTypeDic entry for the given HeroType, using its
        /// GetCopy() result, then overlays the PvP fields from the same JSON. The replies to player
        /// detail and attack both use it.
        /// </summary>
        private void DealPlayerDetailInfo(JsonData data)
        {
            JsonData data2 = data["opponent"];
            HeroType key = (HeroType)Enum.Parse(typeof(HeroType), data2["HeroType"].ToString());
            PvpHeroInfo info = new PvpHeroInfo(Singleton<HeroManager>.Instance.HeroTypeDic[key].GetCopy());
            info.RefreshPVPData(data2);
            this.TempPlayerBattleInfo = info;
        }

        /// <summary>
        /// Here data is the log array itself, not an object holding one.
        /// </summary>
        private void DealEncourageLogList(JsonData data)
        {
            this.EncourageLogList.Clear();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData data2 = data[i];
                EncourageLog item = new EncourageLog {
                    PlayerName = data2["name"].ToString(),
                    DiamondCost = int.Parse(data2["diamondCost"].ToString()),
                    IsHPEncourage = bool.Parse(data2["isHP"].ToString())
                };
                this.EncourageLogList.Add(item);
            }
        }

        /// <summary>
        /// Each request sends the current hero's UUID under an event name; OnServerMessage handles
        /// the reply under the same name. This one starts the cycle that DealBasicBattleData
        /// continues.
        /// </summary>
        public void GetGuildBattleBasicData()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getGuildBattleBasicData", data, "getGuildBattleBasicData");
        }

        /// <summary>
        /// Called only from DealBasicBattleData, for an enlisted player in the Fighting state.
        /// </summary>
        private void GetFightStageInfo()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getFightStageInfo", data, "getFightStageInfo");
        }

        /// <summary>
        /// Called only from DealBasicBattleData, for an enlisted player in the Preparing state.
        /// </summary>
        private void GetPrepareStageInfo()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getPrepareStageInfo", data, "getPrepareStageInfo");
        }

        /// <summary>
        /// Called only from DealBasicBattleData, for an enlisted player in the WaitingNext state;
        /// the reply fills LastBattleReprtInfo.
        /// </summary>
        private void GetReportStageInfo()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getReportStageInfo", data, "getReportStageInfo");
        }

        public void GetLastReportDetailInfo()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getLastReportDetailInfo", data, "getLastReportDetailInfo");
        }

        /// <summary>
        /// Also sent after each successful encourage; the reply either refreshes the encourage
        /// popup or opens it.
        /// </summary>
        public void GetEncourageLogInfo()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getEncourageLogInfo", data, "getEncourageLogInfo");
        }

        /// <summary>
        /// Sends only the target's UUID, not the current hero's; the reply opens the defense detail
        /// popup.
        /// </summary>
        public void GetPlayerDetailInfo(string UUID)
        {
            JsonData data = new JsonData();
            data["playerUUID"] = UUID;
            MonoSingleton<ServerManager>.Instance.Send("getPlayerDetailInfo", data, "getPlayerDetailInfo");
        }

        public void UploadMyCurrentInfo()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("uploadMyCurrentInfo", data, "uploadMyCurrentInfo");
        }

        /// <summary>
        /// Run by the countdown at zero. It asks for fresh basic data, whose reply restarts the
        /// countdown. The message and event fire at once, before that reply arrives.
        /// </summary>
        public void UpdateBattleState()
        {
            this.GetGuildBattleBasicData();
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_297", new string[0]));
            Singleton<MessageManager>.Instance.CastEvent("UpdateBattleState", string.Empty);
        }

        /// <summary>
        /// On success the reply starts the guild battle fight and opens the fight window.
        /// </summary>
        public void AttackAGuard(string UUID)
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["enemyUUID"] = UUID;
            MonoSingleton<ServerManager>.Instance.Send("attackAGuard", data, "attackAGuard");
        }

        /// <summary>
        /// EndBattleFight passes "Win" or "Lose" as resultKey; the damage is sent as the text form
        /// of the obscured double.
        /// </summary>
        public void UploadAttackResult(string UUID, string resultKey)
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["enemyUUID"] = UUID;
            data["result"] = resultKey;
            data["dealDamage"] = this.LastFightDamageCount.ToString();
            MonoSingleton<ServerManager>.Instance.Send("uploadAttackResult", data, "uploadAttackResult");
        }

        /// <summary>
        /// The array type is set explicitly, so an empty EnlistChosenList still sends an empty
        /// array under UUIDList.
        /// </summary>
        public void UploadEnlistInfoToServer()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            JsonData data2 = new JsonData();
            data2.SetJsonType(JsonType.Array);
            for (int i = 0; i < this.EnlistChosenList.Count; i++)
            {
                JsonData data3 = new JsonData();
                data3["UUID"] = this.EnlistChosenList[i];
                data2.Add(data3);
            }
            data["UUIDList"] = data2;
            MonoSingleton<ServerManager>.Instance.Send("uploadEnlistInfo", data, "uploadEnlistInfo");
        }

        /// <summary>
        /// The reply carries full prepare stage data, which rebuilds the map before the UI is told
        /// to refresh.
        /// </summary>
        public void AddGuardToBuild(int buildID, string guardUUID)
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["buildID"] = buildID.ToString();
            data["guardUUID"] = guardUUID;
            MonoSingleton<ServerManager>.Instance.Send("addGuardToBuild", data, "addGuardToBuild");
        }

        /// <summary>
        /// Same reply handling as AddGuardToBuild, under the retreat event name.
        /// </summary>
        public void RetreatGuard(int buildID, string UUID)
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["buildID"] = buildID.ToString();
            data["guardUUID"] = UUID;
            MonoSingleton<ServerManager>.Instance.Send("retreatGuardFromBuild", data, "retreatGuardFromBuild");
        }

        /// <summary>
        /// Sends the current HP count and its table cost. Diamonds are deducted on the client only
        /// after the server reports success. For example, with count 2 and a table row
        /// CurEncourageTime 2 and CurCost 50, the request sends 50 and the reply deducts 50.
        /// </summary>
        public void DoHPEncourage()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["curEncCount"] = this.CurrentHPEncourageCount.ToString();
            data["diamondCost"] = this.GetCurrentHPEncourageCost().ToString();
            MonoSingleton<ServerManager>.Instance.Send("doHPEncourage", data, "doHPEncourage");
        }

        /// <summary>
        /// Attack-side twin of DoHPEncourage, keyed by CurrentDMGEncourageCount.
        /// </summary>
        public void DoAtkEncourage()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["curEncCount"] = this.CurrentDMGEncourageCount.ToString();
            data["diamondCost"] = this.GetCurrentAtkEncourageCost().ToString();
            MonoSingleton<ServerManager>.Instance.Send("doAtkEncourage", data, "doAtkEncourage");
        }

        public void RefreshSoulCoinNum()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("refreshSoulCoinNum", data, "refreshSoulCoinNum");
        }

        /// <summary>
        /// The amount is sent as text; on success only the store-purchase event is cast, and
        /// nothing local changes.
        /// </summary>
        public void CosumeSoulCoin(int value)
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["value"] = value.ToString();
            MonoSingleton<ServerManager>.Instance.Send("cosumeSoulCoin", data, "cosumeSoulCoin");
        }

        /// <summary>
        /// Called for every server message. Its independent if blocks each compare the event name,
        /// and names with no block are ignored. Each handled reply must hold a JSON boolean
        /// isSuccess; LitJson's explicit bool cast throws InvalidCastException for any other JSON
        /// type. On failure, the server's error text is shown.
        /// </summary>
        public void OnServerMessage(string eventName, JsonData data)
        {
            // Shared by the two encourage branches for the diamond deduction.
            HeroInfo curHero;
            if (eventName == "getGuildBattleBasicData")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealBasicBattleData(data["basicData"]);
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "getFightStageInfo")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealFightStageData(data["fightStageData"]);
                    // The window opens after parsing, so it reads the new fight data.
                    this.OpenMainUIWindow();
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "getReportStageInfo")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealRestStageData(data["reportData"]);
                    this.OpenMainUIWindow();
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "getPrepareStageInfo")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealPrepareStageData(data["prepareStageData"]);
                    this.OpenMainUIWindow();
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "getLastReportDetailInfo")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealLastDetailReportData(data["reportDetailData"]);
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "getEncourageLogInfo")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealEncourageLogList(data["logData"]);
                    // An encourage popup that is already open only refreshes, so repeated
                    // encourages do not reopen it.
                    if (Singleton<MMUIManager>.Instance.IsWindowOpen("GuildBattleEncouragePopup"))
                    {
                        Singleton<MessageManager>.Instance.CastEvent("Data", "EncouragePageRefresh");
                    }
                    else
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow("GuildBattleEncouragePopup");
                    }
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "getPlayerDetailInfo")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealPlayerDetailInfo(data["playerInfo"]);
                    Singleton<MMUIManager>.Instance.OpenWindow("GuildBattleDefenseDetailPopup");
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "attackAGuard")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealPlayerDetailInfo(data["playerInfo"]);
                    // Reset before the fight starts, so UploadAttackResult does not send damage
                    // from an earlier fight.
                    this.LastFightDamageCount = 0.0;
                    IxdeZo.Utils.Singleton<StageShell>.Instance.StartGuildBattleFight();
                    Singleton<MMUIManager>.Instance.OpenWindow("FightWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "refreshSoulCoinNum")
            {
                if ((bool) data["isSuccess"])
                {
                    // Goes through the property, so the SoulCoin event fires.
                    this.MySoulCoinNumber = int.Parse(data["curSoulCoinNum"].ToString());
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "uploadEnlistInfo")
            {
                if ((bool) data["isSuccess"])
                {
                    // Basic data is fetched again so that IsEnlisted and the state routing reflect
                    // the new enlistment.
                    this.GetGuildBattleBasicData();
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_298", new string[0]));
                    Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleEnlistPopup");
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "addGuardToBuild")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealPrepareStageData(data["prepareStageData"]);
                    Singleton<MessageManager>.Instance.CastEvent("GuildWarUI", "BuildInfoRefresh");
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "retreatGuardFromBuild")
            {
                if ((bool) data["isSuccess"])
                {
                    this.DealPrepareStageData(data["prepareStageData"]);
                    Singleton<MessageManager>.Instance.CastEvent("GuildWarUI", "BuildInfoRefresh");
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "doHPEncourage")
            {
                if ((bool) data["isSuccess"])
                {
                    curHero = User.Me.CurHero;
                    // The cost is recomputed before the count is overwritten on the next line, so
                    // it uses the same count that the request sent.
                    curHero.Diamond -= this.GetCurrentHPEncourageCost();
                    this.CurrentHPEncourageCount = int.Parse(data["HPEncCount"].ToString());
                    this.GetEncourageLogInfo();
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "doAtkEncourage")
            {
                if ((bool) data["isSuccess"])
                {
                    curHero = User.Me.CurHero;
                    // Same order as the HP branch: deduct using the old count, then store the
                    // server's new count.
                    curHero.Diamond -= this.GetCurrentAtkEncourageCost();
                    this.CurrentDMGEncourageCount = int.Parse(data["AtkEncCount"].ToString());
                    this.GetEncourageLogInfo();
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "uploadMyCurrentInfo")
            {
                if ((bool) data["isSuccess"])
                {
                    Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleDefenseDetailPopup");
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_299", new string[0]));
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "uploadAttackResult")
            {
                if ((bool) data["isSuccess"])
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_300", new string[0]));
                    // Reached only after the server accepts the attack result.
                    this.GetAttendReward();
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
            if (eventName == "cosumeSoulCoin")
            {
                if ((bool) data["isSuccess"])
                {
                    Singleton<MessageManager>.Instance.CastEvent("Data", "GuildBattleStoreBuySuccess");
                }
                else
                {
                    MessageHelper.ShowShortMessage(data["error"].ToString());
                }
            }
        }

        /// <summary>
        /// Shows a notice, grants one reward through RewardHelper.GetReward, then shows a popup
        /// built from its own two-entry list. The popup list is built separately from the granted
        /// reward.
        /// </summary>
        public void GetAttendReward()
        {
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_6", new string[0]));
            RewardHelper.GetReward(new CommonRewardData(CommonRewardType.Item, 70, 1), RewardSourceType.Other);
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            rewardList.Add(new CommonRewardData(CommonRewardType.SoulCoin, 100));
            rewardList.Add(new CommonRewardData(CommonRewardType.Item, 70, 1));
            RewardHelper.ShowCommonRewardPopup(rewardList, 0f, 0f);
        }

        /// <summary>
        /// Closes GuildMainWindow on every call. If the battle main window is already open it is
        /// refreshed by event rather than reopened.
        /// </summary>
        public void OpenMainUIWindow()
        {
            Singleton<MMUIManager>.Instance.CloseWindow("GuildMainWindow");
            if (Singleton<MMUIManager>.Instance.IsWindowOpen("GuildBattleMainWindow"))
            {
                Singleton<MessageManager>.Instance.CastEvent("GuildWarUI", "refreshMainUI");
            }
            else
            {
                Singleton<MMUIManager>.Instance.OpenWindow("GuildBattleMainWindow");
            }
        }

        /// <summary>
        /// Needs TempPlayerBattleInfo from the attack reply. The result is uploaded first, then the
        /// stage event is cast.
        /// </summary>
        public void EndBattleFight(bool isWin)
        {
            if (isWin)
            {
                this.UploadAttackResult(this.TempPlayerBattleInfo.HeroUUID, "Win");
                Singleton<MessageManager>.Instance.CastEvent("Stage", "guildBattleWin");
            }
            else
            {
                this.UploadAttackResult(this.TempPlayerBattleInfo.HeroUUID, "Lose");
                Singleton<MessageManager>.Instance.CastEvent("Stage", "guildBattleLose");
            }
        }

        /// <summary>
        /// Only the Preparing and Fighting states allow attacks. IDs 1, 2, 6 and 7 are always open.
        /// ID 3 opens once camp 1 is destroyed, and ID 4 once watch tower 2 is. Castle 5 opens when
        /// smithy 4 or barrack 3 is destroyed. Enemy IDs 8 to 10 follow the same pattern with the E
        /// slots. For example, castle 5 with barrack 3 destroyed and smithy 4 standing returns
        /// true. An unknown ID returns false.
        /// </summary>
        public bool CanBeAttack(BuildingDetailInfo info)
        {
            BattleStateEnum currentBattleState = this.CurrentBattleState;
            if ((currentBattleState != BattleStateEnum.Preparing) && (currentBattleState != BattleStateEnum.Fighting))
            {
                return false;
            }
            switch (info.BuildingID)
            {
                case 1:
                    return true;

                case 2:
                    return true;

                case 3:
                    return this.MapInfo.OCampInfo.IsBuildDestroyed;

                case 4:
                    return this.MapInfo.OWatchTowerInfo.IsBuildDestroyed;

                case 5:
                    return (this.MapInfo.OSmithyInfo.IsBuildDestroyed || this.MapInfo.OBarrackInfo.IsBuildDestroyed);

                case 6:
                    return true;

                case 7:
                    return true;

                case 8:
                    return this.MapInfo.ECampInfo.IsBuildDestroyed;

                case 9:
                    return this.MapInfo.EWatchTowerInfo.IsBuildDestroyed;

                case 10:
                    return (this.MapInfo.ESmithyInfo.IsBuildDestroyed || this.MapInfo.EBarrackInfo.IsBuildDestroyed);
            }
            return false;
        }

        /// <summary>
        /// Returns the CurCost of the first table entry whose CurEncourageTime equals the HP count,
        /// or 0 when none matches. DoHPEncourage and its reply both use it.
        /// </summary>
        public int GetCurrentHPEncourageCost()
        {
            foreach (GuildBattleEncourageInfo info in this.EncourageInfoList)
            {
                if (info.CurEncourageTime == this.CurrentHPEncourageCount)
                {
                    return info.CurCost;
                }
            }
            return 0;
        }

        /// <summary>
        /// Attack-count version of GetCurrentHPEncourageCost, with the same first-match rule and
        /// the same 0 fallback.
        /// </summary>
        public int GetCurrentAtkEncourageCost()
        {
            foreach (GuildBattleEncourageInfo info in this.EncourageInfoList)
            {
                if (info.CurEncourageTime == this.CurrentDMGEncourageCount)
                {
                    return info.CurCost;
                }
            }
            return 0;
        }

        /// <summary>
        /// The player's own bonus is the table value alone, with no building bonus added.
        /// </summary>
        public float GetCurrentHPBonus()
        {
            foreach (GuildBattleEncourageInfo info in this.EncourageInfoList)
            {
                if (info.CurEncourageTime == this.CurrentHPEncourageCount)
                {
                    return info.BonusValue;
                }
            }
            return 0f;
        }

        /// <summary>
        /// The enemy bonus is the table value plus the building bonus, or the building bonus alone
        /// when no entry matches. For example, an entry with BonusValue 0.1 plus a 0.05 building
        /// bonus gives 0.15.
        /// </summary>
        public float GetEnemyHPBonus()
        {
            foreach (GuildBattleEncourageInfo info in this.EncourageInfoList)
            {
                if (info.CurEncourageTime == this.EnemyHPEncourageCount)
                {
                    return (info.BonusValue + this.CurEnemyHPBuildBonus);
                }
            }
            return this.CurEnemyHPBuildBonus;
        }

        /// <summary>
        /// Attack-side twin of GetCurrentHPBonus; returns 0 when no entry matches.
        /// </summary>
        public float GetCurrentAtkBonus()
        {
            foreach (GuildBattleEncourageInfo info in this.EncourageInfoList)
            {
                if (info.CurEncourageTime == this.CurrentDMGEncourageCount)
                {
                    return info.BonusValue;
                }
            }
            return 0f;
        }

        /// <summary>
        /// Like GetEnemyHPBonus, but adds CurEnemyAtkBuildBonus to the matching table value.
        /// </summary>
        public float GetEnemyAtkBonus()
        {
            foreach (GuildBattleEncourageInfo info in this.EncourageInfoList)
            {
                if (info.CurEncourageTime == this.EnemyDMGEncourageCount)
                {
                    return (info.BonusValue + this.CurEnemyAtkBuildBonus);
                }
            }
            return this.CurEnemyAtkBuildBonus;
        }

        /// <summary>
        /// Creates a new countdown on each call, so each basic-data reply restarts timing from the
        /// server's remaining seconds. At zero it calls UpdateBattleState, which asks for basic
        /// data again; that reply calls this method once more, and the cycle repeats for each
        /// state.
        /// </summary>
        public void RefreshCounter()
        {
            this.CurrentCounter = TimeCounter.NewCounter(CounterTypeEnum.Down);
            // Cleared before adding, so the counter holds a single zero-time event.
            this.CurrentCounter.ClearEventList();
            this.CurrentCounter.AddCounterEvent(0f, new Action(() => this.UpdateBattleState()), false);
            this.CurrentCounter.SetUpdateEvent(() => Singleton<MessageManager>.Instance.CastEvent("GuildWarUI", "UpdateTimer"));
            this.CurrentCounter.SetValue((double) this.CurrentRemainSecond);
            this.CurrentCounter.Start();
        }

        /// <summary>
        /// Replaces MapInfo with a new object whose ten slots hold placeholders with IDs 1 to 10.
        /// AllBuildsInfo is left as it is.
        /// </summary>
        public void SetBuildsInfoEmpty()
        {
            this.MapInfo = new MapInfo();
            this.MapInfo.OCampInfo = new BuildingDetailInfo(BuildingTypeEnum.营地, 1, 0);
            this.MapInfo.OWatchTowerInfo = new BuildingDetailInfo(BuildingTypeEnum.哨塔, 2, 0);
            this.MapInfo.OBarrackInfo = new BuildingDetailInfo(BuildingTypeEnum.兵营, 3, 0);
            this.MapInfo.OSmithyInfo = new BuildingDetailInfo(BuildingTypeEnum.铁匠铺, 4, 0);
            this.MapInfo.OCastleInfo = new BuildingDetailInfo(BuildingTypeEnum.城堡, 5, 0);
            this.MapInfo.ECampInfo = new BuildingDetailInfo(BuildingTypeEnum.营地, 6, 0);
            this.MapInfo.EWatchTowerInfo = new BuildingDetailInfo(BuildingTypeEnum.哨塔, 7, 0);
            this.MapInfo.EBarrackInfo = new BuildingDetailInfo(BuildingTypeEnum.兵营, 8, 0);
            this.MapInfo.ESmithyInfo = new BuildingDetailInfo(BuildingTypeEnum.铁匠铺, 9, 0);
            this.MapInfo.ECastleInfo = new BuildingDetailInfo(BuildingTypeEnum.城堡, 10, 0);
        }

        /// <summary>
        /// Replaces every entry whose BuildingID matches. When no entry matches, nothing is added,
        /// so the list must be set up first.
        /// </summary>
        public void UpdataAllBuildsInfo(BuildingDetailInfo info)
        {
            for (int i = 0; i < this.AllBuildsInfo.Count; i++)
            {
                if (this.AllBuildsInfo[i].BuildingID == info.BuildingID)
                {
                    this.AllBuildsInfo[i] = info;
                }
            }
        }

        /// <summary>
        /// Sets both enemy building bonuses from the building's type, one of them non-zero.
        /// BuildingTypeEnum.兵营 gives 0 attack and 0.05 HP. BuildingTypeEnum.城堡 gives 0.07 attack
        /// and 0 HP. A type with no branch leaves the previous values in place.
        /// </summary>
        public void SetEnemyBuildBonus(BuildingDetailInfo info)
        {
            if (info.BuildingType == BuildingTypeEnum.兵营)
            {
                this.CurEnemyAtkBuildBonus = 0f;
                this.CurEnemyHPBuildBonus = 0.05f;
            }
            else if (info.BuildingType == BuildingTypeEnum.哨塔)
            {
                this.CurEnemyAtkBuildBonus = 0.03f;
                this.CurEnemyHPBuildBonus = 0f;
            }
            else if (info.BuildingType == BuildingTypeEnum.城堡)
            {
                this.CurEnemyAtkBuildBonus = 0.07f;
                this.CurEnemyHPBuildBonus = 0f;
            }
            else if (info.BuildingType == BuildingTypeEnum.铁匠铺)
            {
                this.CurEnemyAtkBuildBonus = 0.05f;
                this.CurEnemyHPBuildBonus = 0f;
            }
            else if (info.BuildingType == BuildingTypeEnum.营地)
            {
                this.CurEnemyAtkBuildBonus = 0f;
                this.CurEnemyHPBuildBonus = 0.03f;
            }
        }

        public void SaveGuildBattleModuleData()
        {
        }

        public void LoadGuildBattleModuleDataFromServer(JsonData data)
        {
        }

        [SingletonData("LoadData", new string[0])]
        public void LoadGuildBattleModuleData()
        {
        }
    }
}

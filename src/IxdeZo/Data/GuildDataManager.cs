// The guild module: the player's guild (members, donations, bosses, technology), guild gold, joining and creating guilds.
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Stage;
using LitJson;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// Singleton holding the player's guild state. Each request goes out through
    /// ServerManager.Send, and OnServerMessage handles the replies under the same event names. A
    /// reply parses the JSON into MyCurrentGuildStatus and the lists here, then raises Data or
    /// GuildWarUI events or opens windows. Create and donate costs are charged only in the success
    /// branch of the reply, from values stored when the request was sent.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class GuildDataManager : Singleton<GuildDataManager>
    {
        /// <summary>
        /// Replaced as a whole by InitNewHeroData, HandleLoginData and DealGuildData when the
        /// player is outside a guild, so a reference kept from earlier can go stale.
        /// </summary>
        public GuildStatusInfo MyCurrentGuildStatus = new GuildStatusInfo();

        /// <summary>
        /// Guilds of the last list or search reply, shown by the join page.
        /// </summary>
        public List<GuildShowData> CurShowDataList = new List<GuildShowData>();

        /// <summary>
        /// The members' genius fragment requests of today, from the last guild reply.
        /// </summary>
        public List<GeniusGiftRequestData> GeniusRequestList = new List<GeniusGiftRequestData>();

        /// <summary>
        /// Built by PrepareLocalData, one entry per GuildBossData config row, in config order.
        /// </summary>
        public List<GuildBossInfo> AllGuildBossInfoList = new List<GuildBossInfo>();
        /// <summary>
        /// Not set in this class. It must be set before a boss fight ends: StageEventHandler skips
        /// the upload while it is null, and ShowBossFightResult reads its LevelID as the boss id.
        /// </summary>
        public GuildBossInfo CurSelectGuildBoss;

        /// <summary>
        /// Damage the main hero dealt in the running guild boss fight.
        /// </summary>
        public long FightDamageCount;

        /// <summary>
        /// Claimed flags, index n - 1 for reward id (or boss level) n.
        /// </summary>
        public List<bool> BossKillPrizeRecordList = new List<bool>();
        /// <summary>
        /// Indexed like the kill list. SaveGuildBossRewardData copies both lists into the save
        /// data, and the load methods replace them rather than merge.
        /// </summary>
        public List<bool> BossTotalDamagePrizeRecordList = new List<bool>();
        /// <summary>
        /// Stored and saved as a plain int; nothing in this class reads meaning from its value.
        /// </summary>
        public int GuildRankPrizeRecord;

        /// <summary>
        /// The donation tier being sent; its cost is charged when the server accepts it.
        /// </summary>
        public GuildCommonSettingObscured donatingInfo;

        /// <summary>
        /// Backing field. The load methods and InitNewHeroData write it directly, which skips the
        /// GuildGold event and the save that the property setter does.
        /// </summary>
        private ObscuredInt myGuildGoldNumber;
        /// <summary>
        /// Tier of the last GuildDonate call. The guildDonate reply reads it to charge gold for
        /// tier 1 and diamonds for any other tier.
        /// </summary>
        private int donatingLevel;
        /// <summary>
        /// Set by AskToCreateGuild and charged by the createGuild reply; a second create request
        /// sent before that reply overwrites it.
        /// </summary>
        private int creatingCost;

        /// <summary>
        /// Every set raises a Data event with the old and new amounts under the GuildGold tag, then
        /// saves locally and to the server, even when the value is unchanged.
        /// </summary>
        public ObscuredInt MyGuildGoldNumber
        {
            get { return myGuildGoldNumber; }
            set
            {
                // Captured before the assignment so the event carries the previous amount; e.g. a
                // gold of 50 set to 80 sends 50 and 80.
                int oldValue = myGuildGoldNumber;
                myGuildGoldNumber = value;
                Singleton<MessageManager>.Instance.CastEvent("Data", oldValue, (int)value, "GuildGold");
                SaveGuildCommonData();
            }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.MonsterManager.InitLocalData" })]
        public override void InitLocalData()
        {
            PrepareLocalData();
        }

        /// <summary>
        /// Builds the guild bosses from their config rows.
        /// </summary>
        public void PrepareLocalData()
        {
            // Cleared first so a second call rebuilds the list instead of appending duplicate
            // bosses.
            AllGuildBossInfoList.Clear();
            foreach (GuildBossData data in MonoSingleton<LocalData>.Instance.GuildBossDataList)
            {
                AllGuildBossInfoList.Add(new GuildBossInfo(data));
            }
        }

        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            // Three inputs feed this class: server replies, the login data event, and Stage events
            // that report the end of a fight.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<AccountManager>.Instance.ServerDataEvent += HandleLoginData;
            Singleton<MessageManager>.Instance.AddListener(StageEventHandler, "Stage");
        }

        [SingletonData("NewHeroData", new string[0])]
        public override void InitNewHeroData()
        {
            // The gold is reset through the field, so no GuildGold event fires and nothing is
            // saved here.
            MyCurrentGuildStatus = new GuildStatusInfo();
            myGuildGoldNumber = 0;
            BossKillPrizeRecordList.Clear();
            BossTotalDamagePrizeRecordList.Clear();
            GuildRankPrizeRecord = 0;
            CurShowDataList.Clear();
        }

        #region Save and load

        /// <summary>
        /// Writes the gold under the _GuildCommonData key locally and sends the same object to the
        /// server; the gold setter calls it on each change.
        /// </summary>
        public void SaveGuildCommonData()
        {
            GuildCommonSaveData saveData = new GuildCommonSaveData { MyGuildGold = myGuildGoldNumber };
            LocalSaveDataManager.Instance.SaveHeroData("_GuildCommonData", saveData);
            Singleton<ServerDataManager>.Instance.SaveGuildData(saveData);
        }

        [SingletonData("LoadData", new string[0])]
        public void LoadGuildCommonData()
        {
            GuildCommonSaveData saveData = LocalSaveDataManager.Instance.LoadHeroData<GuildCommonSaveData>("_GuildCommonData");
            // A null load leaves the current gold untouched.
            if (saveData != null)
            {
                myGuildGoldNumber = saveData.MyGuildGold;
            }
        }

        public void LoadGuildCommonDataFromServer(JsonData data)
        {
            // A reply without the save block keeps the current gold. The server key is guildGold,
            // while the local save field is MyGuildGold.
            if (!data.ContainsKey("saveGuildCommonData"))
            {
                return;
            }
            myGuildGoldNumber = int.Parse(data["saveGuildCommonData"]["guildGold"].ToString());
        }

        public void SaveGuildBossRewardData()
        {
            // The lists are copied so later changes to the live lists do not alter the object
            // being saved.
            GuildBossRewardSaveData saveData = new GuildBossRewardSaveData
            {
                GuildRankPrizeRecord = GuildRankPrizeRecord,
                BossTotalDamagePrizeRecordList = new List<bool>(BossTotalDamagePrizeRecordList),
                BossKillPrizeRecordList = new List<bool>(BossKillPrizeRecordList)
            };
            LocalSaveDataManager.Instance.SaveHeroData("_GuildBossRewardData", saveData);
            Singleton<ServerDataManager>.Instance.SaveGuildBossRewardData(saveData);
        }

        [SingletonData("LoadData", new string[0])]
        public void LoadGuildBossRewardData()
        {
            GuildBossRewardSaveData saveData = LocalSaveDataManager.Instance.LoadHeroData<GuildBossRewardSaveData>("_GuildBossRewardData");
            if (saveData != null)
            {
                GuildRankPrizeRecord = saveData.GuildRankPrizeRecord;
                // The ?? fallbacks keep both lists non-null when the saved lists are missing, so
                // later Count and index use never meets null.
                BossTotalDamagePrizeRecordList = saveData.BossTotalDamagePrizeRecordList ?? new List<bool>();
                BossKillPrizeRecordList = saveData.BossKillPrizeRecordList ?? new List<bool>();
            }
        }

        public void LoadGuildBossRewardDataFromServer(JsonData data)
        {
            if (!data.ContainsKey("saveGuildBossRewardData"))
            {
                return;
            }
            JsonData record = data["saveGuildBossRewardData"];
            // The server keys differ from the field names. The two lists arrive as JSON text and
            // are deserialized, with empty lists as the fallback.
            GuildRankPrizeRecord = int.Parse(record["guildRankRewardRecord"].ToString());
            BossTotalDamagePrizeRecordList = JsonHelper.Deserialize<List<bool>>(record["totalDamageRewardRecord"].ToString()) ?? new List<bool>();
            BossKillPrizeRecordList = JsonHelper.Deserialize<List<bool>>(record["killRewardRecord"].ToString()) ?? new List<bool>();
        }

        #endregion

        #region Requests

        public void RefreshJoinGuildList()
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The reply fills CurShowDataList in the getGuildList case.
            MonoSingleton<ServerManager>.Instance.Send("getGuildList", data, "getGuildList");
        }

        public void SearchGuild(string name)
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["GuildName"] = name;
            // Shares the getGuildList reply handling, so a search result replaces the whole list
            // shown.
            MonoSingleton<ServerManager>.Instance.Send("searchGuild", data, "searchGuild");
        }

        /// <summary>
        /// The diamonds of the "CreateGuildCost" setting are charged once the server has created
        /// the guild.
        /// </summary>
        public void AskToCreateGuild(string name, int iconID, TermsOfEntry entry, int needPower, string description)
        {
            // 1000 is the fallback when no CreateGuildCost row exists. The loop does not break, so
            // if several rows match, the last one wins.
            creatingCost = 1000;
            foreach (GuildCommonSetting setting in MonoSingleton<LocalData>.Instance.GuildCommonSettingList)
            {
                if (setting.ValueDescribe == "CreateGuildCost")
                {
                    // CostValue is a float and the cast truncates it; e.g. 999.9 becomes 999.
                    creatingCost = (int)setting.CostValue;
                }
            }
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["GuildName"] = name;
            data["GuildIconID"] = iconID;
            // Sent as the enum member's name, not its number.
            data["TermsOfEntry"] = entry.ToString();
            data["NeedPower"] = needPower;
            data["Description"] = description;
            MonoSingleton<ServerManager>.Instance.Send("createGuild", data, "createGuild");
        }

        public void JoinGuild(string guildID)
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["GuildID"] = guildID;
            data["Power"] = (int)User.Me.CurHero.TotalPower;
            MonoSingleton<ServerManager>.Instance.Send("joinGuild", data, "joinGuild");
        }

        /// <summary>
        /// Asks for the whole guild state; the reply opens the guild main window.
        /// </summary>
        public void InitGuildMainData()
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getGuildMainData", data, "getGuildMainData");
        }

        public void GetGuildMemberList()
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getGuildMemberList", data, "getGuildMemberList");
        }

        /// <summary>
        /// Tier 1 is paid in gold, tiers 2 and 3 in diamonds (the cost of donatingInfo); the guild
        /// gets the exp and the player the guild gold once the server accepts.
        /// </summary>
        public void GuildDonate(int donateLevel, int guildGold, int guildExp)
        {
            // Kept for the reply. The reply credits donatingInfo.GetValue1 as gold, not the
            // guildGold argument, so callers set donatingInfo to the matching tier before calling.
            donatingLevel = donateLevel;
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["DonateLevel"] = donateLevel;
            data["GuildGold"] = guildGold;
            data["GuildEXP"] = guildExp;
            MonoSingleton<ServerManager>.Instance.Send("guildDonate", data, "guildDonate");
        }

        public void GetGuildBossData()
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getGuildBossData", data, "getGuildBossData");
        }

        public void StartGuildBossFight(int bossID)
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["BossID"] = bossID;
            // Only asks the server. The fight itself starts in the reply, after the boss data is
            // refreshed.
            MonoSingleton<ServerManager>.Instance.Send("startGuildBossFight", data, "startGuildBossFight");
        }

        /// <summary>
        /// Answers a member's talent fragment request with num fragments of the player's own.
        /// </summary>
        public void TrySendAGeniusFrag(string requestID, int geniusID, string memberUUID, int num)
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["RequestID"] = requestID;
            data["GeniusID"] = geniusID;
            data["MemberUUID"] = memberUUID;
            data["Num"] = num;
            // Fragments leave the player's hero only when the reply succeeds, using the GeniusID
            // and Num that the server sends back.
            MonoSingleton<ServerManager>.Instance.Send("sendGeniusFrag", data, "sendGeniusFrag");
        }

        #endregion

        #region Replies

        private void OnServerMessage(string eventName, JsonData data)
        {
            // Each case returns early on failure once IsSuccess has shown the error, so a rejected
            // request changes no state and raises no event.
            switch (eventName)
            {
                case "getGuildList":
                case "searchGuild":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    // Cleared only on success, so a failed search keeps the previous list on
                    // screen.
                    CurShowDataList.Clear();
                    JsonData list = data["guildList"];
                    for (int i = 0; i < list.Count; i++)
                    {
                        CurShowDataList.Add(new GuildShowData(list[i]));
                    }
                    Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshGuildList");
                    break;
                case "createGuild":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    // Charges the creatingCost stored when the request was sent, then reads the
                    // new guild. The return value is not used.
                    RewardHelper.IsCostAvailable(UsedItemType.Diamond, creatingCost, "createGuild");
                    DealGuildData(data["guildData"]);
                    OpenGuildMainWindow();
                    break;
                case "joinGuild":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    DealGuildData(data["guildData"]);
                    OpenGuildMainWindow();
                    break;
                case "getGuildMainData":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    DealGuildData(data["guildData"]);
                    // For a player outside any guild, the guild entry request opens the create or
                    // join window instead of the main window.
                    if (MyCurrentGuildStatus.IsInGuild)
                    {
                        OpenGuildMainWindow();
                    }
                    else
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow("GuildCreateJoinWindow");
                    }
                    break;
                case "getGuildMemberList":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    DealMemberList(data["memberList"]);
                    // Raised on the GuildWarUI channel, unlike the other refresh events here,
                    // which use Data.
                    Singleton<MessageManager>.Instance.CastEvent("GuildWarUI", "GetMemberList");
                    break;
                case "guildDonate":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    // Without donatingInfo, the donation still refreshes the guild data but
                    // charges nothing and adds no gold.
                    if (donatingInfo != null)
                    {
                        // Tier 1 costs gold and any other tier diamonds. The float cost and gain
                        // are truncated to int; e.g. a GetValue1 of 20.0 on 50 gold gives 70.
                        UsedItemType costType = donatingLevel == 1 ? UsedItemType.Gold : UsedItemType.Diamond;
                        RewardHelper.IsCostAvailable(costType, (int)(float)donatingInfo.CostValue, "guildDonate");
                        // Goes through the property, so this raises the GuildGold event and saves.
                        MyGuildGoldNumber = (int)MyGuildGoldNumber + (int)(float)donatingInfo.GetValue1;
                    }
                    // Read after the charge so the server's updated donate chances and log replace
                    // the old ones.
                    DealGuildData(data["guildData"]);
                    Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshGuildDonateData");
                    break;
                case "getGuildBossData":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    DealBossData(data["bossData"]);
                    Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshGuildBossData");
                    break;
                case "startGuildBossFight":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    DealBossData(data["bossData"]);
                    // Zeroed before the stage starts, so the upload in StageEventHandler sends
                    // only what this fight added.
                    FightDamageCount = 0;
                    IxdeZo.Utils.Singleton<StageShell>.Instance.StartGuildBossFight();
                    Singleton<MMUIManager>.Instance.CloseWindow("GuildMainWindow");
                    Singleton<MMUIManager>.Instance.OpenWindow("FightWindow");
                    break;
                case "uploadGuildBossDamage":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    ShowBossFightResult(data);
                    break;
                case "sendGeniusFrag":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    // Uses the values the server sends back, not those in the request.
                    int geniusID = int.Parse(data["GeniusID"].ToString());
                    int num = int.Parse(data["Num"].ToString());
                    User.Me.CurHero.ExpendGeniusFrag(geniusID, num);
                    Singleton<MessageManager>.Instance.CastEvent("Data", null, geniusID, "successfulGuildGift");
                    DealGuildData(data["guildData"]);
                    Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshGuildData");
                    break;
            }
        }

        private static bool IsSuccess(JsonData data)
        {
            // On false, the server's error text is shown as a short message, and false tells the
            // caller to return without touching state.
            if ((bool)data["isSuccess"])
            {
                return true;
            }
            MessageHelper.ShowShortMessage(data["error"].ToString());
            return false;
        }

        private void OpenGuildMainWindow()
        {
            // Closing the create/join window here serves both the create and join paths that
            // arrive at this method.
            Singleton<MMUIManager>.Instance.CloseWindow("GuildCreateJoinWindow");
            Singleton<MMUIManager>.Instance.OpenWindow("GuildMainWindow");
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshGuildData");
        }

        /// <summary>
        /// Reads the "guildData" object every guild reply carries.
        /// </summary>
        private void DealGuildData(JsonData data)
        {
            // Updates the existing status object in place, so member, boss and request data
            // survive when the reply omits those keys.
            GuildStatusInfo status = MyCurrentGuildStatus;
            status.IsInGuild = (bool)data["IsInGuild"];
            if (!status.IsInGuild)
            {
                // Outside a guild, the status is replaced by a fresh one and the rest of the reply
                // is not read.
                MyCurrentGuildStatus = new GuildStatusInfo();
                return;
            }
            status.BasicGuildData.IsInGuild = true;
            status.BasicGuildData.GuildID = data["GuildID"].ToString();
            status.BasicGuildData.GuildName = data["GuildName"].ToString();
            status.BasicGuildData.GuildIconID = int.Parse(data["GuildIconID"].ToString());
            status.BasicGuildData.GuildLevel = int.Parse(data["GuildLevel"].ToString());
            // Parsed by name, so text that is not a GuildAuthor member name makes Enum.Parse
            // throw.
            status.MyAuthor = (GuildAuthor)Enum.Parse(typeof(GuildAuthor), data["MyAuthor"].ToString());
            status.CurrentGuildEXP = int.Parse(data["GuildEXP"].ToString());
            status.EXPNeeded = int.Parse(data["EXPNeeded"].ToString());
            status.IsMaxLevel = (bool)data["IsMaxLevel"];
            status.DonateInfo.RemainChance = int.Parse(data["DonateRemainChance"].ToString());
            status.DonateInfo.MyDonateLevelToday = int.Parse(data["MyDonateLevelToday"].ToString());
            // Cleared before refilling, so each reply gives the full log rather than adding to it.
            status.DonateInfo.DonateLogDataList.Clear();
            JsonData logs = data["DonateLog"];
            for (int i = 0; i < logs.Count; i++)
            {
                status.DonateInfo.DonateLogDataList.Add(new GuildDonateLogData
                {
                    DonateLevel = int.Parse(logs[i]["DonateLevel"].ToString()),
                    Name = logs[i]["Name"].ToString()
                });
            }
            // memberList, bossData and geniusRequestList are optional; when a key is absent, its
            // earlier values are kept.
            if (data.ContainsKey("memberList"))
            {
                DealMemberList(data["memberList"]);
            }
            if (data.ContainsKey("bossData"))
            {
                DealBossData(data["bossData"]);
            }
            if (data.ContainsKey("geniusRequestList"))
            {
                GeniusRequestList.Clear();
                for (int i = 0; i < data["geniusRequestList"].Count; i++)
                {
                    GeniusRequestList.Add(new GeniusGiftRequestData(data["geniusRequestList"][i]));
                }
            }
            // Runs after GuildLevel is set above, because the bonus is looked up by level.
            RefreshTechInfo();
        }

        private void DealMemberList(JsonData list)
        {
            // The member objects are rebuilt on each call, so earlier ranks do not carry over.
            MyCurrentGuildStatus.GuildMemberList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                MyCurrentGuildStatus.GuildMemberList.Add(new GuildMemberInfo(list[i]));
            }
            // Ranked by guild boss damage, highest first.
            List<GuildMemberInfo> byDamage = new List<GuildMemberInfo>(MyCurrentGuildStatus.GuildMemberList);
            // Sorts a copy so GuildMemberList keeps the server order, but ranks are written onto
            // the shared member objects; e.g. damages 300, 500, 100 give ranks 2, 1, 3. List.Sort
            // is not stable, so members with equal damage get distinct ranks in no fixed order.
            byDamage.Sort((a, b) => b.GuildBossDamage.CompareTo(a.GuildBossDamage));
            for (int i = 0; i < byDamage.Count; i++)
            {
                byDamage[i].damageRank = i + 1;
            }
        }

        private void DealBossData(JsonData data)
        {
            GuildBossStatusInfo boss = MyCurrentGuildStatus.BossInfo;
            // Parsed as a long, so guild totals beyond int range fit.
            boss.TotalDamage = long.Parse(data["TotalDamage"].ToString());
            boss.ChallengeChanceRemain = int.Parse(data["ChallengeChanceRemain"].ToString());
            boss.EncourageCount = int.Parse(data["EncourageCount"].ToString());
            boss.IsGuildBossFightAvailable = (bool)data["IsFightAvailable"];
            // Rebuilt with new objects each time, so boss entries taken earlier are no longer in
            // the list; ShowBossFightResult relies on this to keep a snapshot of the old HP.
            boss.GuildBossDataList.Clear();
            JsonData list = data["bossList"];
            for (int i = 0; i < list.Count; i++)
            {
                boss.GuildBossDataList.Add(new GuildBossSimpleData(list[i]));
            }
        }

        /// <summary>
        /// The technology bonus of the guild's level, from its config row.
        /// </summary>
        private void RefreshTechInfo()
        {
            // Find returns the first row with the guild's level. If there is none, both bonuses
            // fall back to 0.
            GuildTechSetting setting = MonoSingleton<LocalData>.Instance.GuildTechSettingList.Find(t => t.GuildLevel == MyCurrentGuildStatus.BasicGuildData.GuildLevel);
            MyCurrentGuildStatus.TechInfo.HPbonusValue = setting == null ? 0f : setting.HPbonusValue;
            MyCurrentGuildStatus.TechInfo.DMGbonusValue = setting == null ? 0f : setting.DMGbonusValue;
        }

        /// <summary>
        /// The login reply tells whether the player is in a guild.
        /// </summary>
        private void HandleLoginData(JsonData data)
        {
            // Without guildSimpleData, the previous status stays as it is.
            if (!data.ContainsKey("guildSimpleData"))
            {
                return;
            }
            JsonData guild = data["guildSimpleData"];
            // A fresh status, so nothing from earlier full guild data carries over. The login keys
            // are isInGuild and Author, unlike IsInGuild and MyAuthor in guildData.
            MyCurrentGuildStatus = new GuildStatusInfo();
            MyCurrentGuildStatus.IsInGuild = (bool)guild["isInGuild"];
            if (MyCurrentGuildStatus.IsInGuild)
            {
                MyCurrentGuildStatus.BasicGuildData.IsInGuild = true;
                MyCurrentGuildStatus.BasicGuildData.GuildName = guild["GuildName"].ToString();
                MyCurrentGuildStatus.BasicGuildData.GuildIconID = int.Parse(guild["GuildIconID"].ToString());
                MyCurrentGuildStatus.BasicGuildData.GuildLevel = int.Parse(guild["GuildLevel"].ToString());
                MyCurrentGuildStatus.MyAuthor = (GuildAuthor)Enum.Parse(typeof(GuildAuthor), guild["Author"].ToString());
                RefreshTechInfo();
            }
        }

        /// <summary>
        /// A finished guild boss fight reports the damage dealt.
        /// </summary>
        private void StageEventHandler(string key, Hashtable hash)
        {
            // Only the GuildBossClear key triggers an upload, and only while a boss is selected.
            if (key == "GuildBossClear" && CurSelectGuildBoss != null)
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                data["BossID"] = CurSelectGuildBoss.LevelID;
                // Sends whatever the counter holds when the stage reports the clear.
                data["Damage"] = FightDamageCount;
                MonoSingleton<ServerManager>.Instance.Send("uploadGuildBossDamage", data, "uploadGuildBossDamage");
            }
        }

        /// <summary>
        /// Grants the attend reward and shows it with the boss's progress.
        /// </summary>
        private void ShowBossFightResult(JsonData data)
        {
            // Taken before DealBossData rebuilds the list, so before and after are distinct
            // objects holding the old and new HP.
            GuildBossSimpleData before = MyCurrentGuildStatus.BossInfo.GuildBossDataList.Find(b => b.BossID == CurSelectGuildBoss.LevelID);
            DealBossData(data["bossData"]);
            GuildBossSimpleData after = MyCurrentGuildStatus.BossInfo.GuildBossDataList.Find(b => b.BossID == CurSelectGuildBoss.LevelID);
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            foreach (GuildBossAttendRewardData reward in MonoSingleton<LocalData>.Instance.GuildBossAttendRewardDataList)
            {
                // Every attend row for this boss is granted, so two matching rows give two
                // rewards.
                if (reward.BossID == CurSelectGuildBoss.LevelID)
                {
                    // RewardType must be a CommonRewardType name, or Enum.Parse throws.
                    CommonRewardType type = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), reward.RewardType);
                    rewardList.Add(RewardHelper.GetCommonReward(type, reward.RewardID, reward.RewardNum));
                }
            }
            RewardHelper.GetReward(rewardList, RewardSourceType.Other);
            // Overall progress is the share of HP gone; e.g. totalHP 1000 and HPRemain 250 give
            // 0.75. A missing boss or a zero total gives 0 instead of dividing by zero.
            float progress = after == null || after.totalHP == 0 ? 0f : 1f - (float)after.HPRemain / after.totalHP;
            // The share of total HP removed between the two server snapshots; e.g. 400 before and
            // 250 after out of 1000 give 0.15. It comes from the server's HP values, not from
            // FightDamageCount.
            float curProgress = before == null || after == null || after.totalHP == 0 ? 0f : (float)(before.HPRemain - after.HPRemain) / after.totalHP;
            Singleton<MMUIManager>.Instance.OpenWindow("GuildBossAttendRewardPopup", MMUIHelper.Hash(
                "RewardList", rewardList,
                "progress", progress,
                "curProgress", curProgress,
                "totalDamage", FightDamageCount));
            // Raised after the popup opens, so open boss views reload from the data just
            // refreshed.
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshGuildBossData");
        }

        #endregion
    }
}

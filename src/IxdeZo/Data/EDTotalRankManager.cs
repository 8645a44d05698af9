/*
 * Caches the client-side copies of several leaderboards (player power, activity power, stage,
 * bonus, PVP damage, guild total power and guild battle) and refreshes each one from the server at
 * most once a minute. A UI calls one of the Get methods. If that board's timestamp is less than a
 * minute old, the Get method raises the board's "Data" event at once. Otherwise it sends a request
 * keyed by the board name. OnServerMessage routes each reply to a handler, which refills the list,
 * stamps the refresh time and raises the same event, so listeners handle both paths alike.
 * ResetRankData clears timestamps to force fresh requests.
 */
namespace IxdeZo.Data
{
    using LitJson;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using XLua;

    /// <summary>
    /// Singleton rank store shared by every caller through
    /// Singleton&lt;EDTotalRankManager&gt;.Instance. The list fields are public and replaced in
    /// place, so code holding a list reference sees each refresh.
    /// </summary>
    [Hotfix, LuaCallCSharp(XLua.GenFlag.No)]
    public class EDTotalRankManager : Singleton<EDTotalRankManager>
    {
        /// <summary>
        /// Cache lifetime in minutes, compared against TimeSpan.TotalMinutes in every Get method.
        /// With 1, a board fetched at 10:00:00 is served from memory at 10:00:40 (0.67 min) but
        /// re-requested at 10:01:05 (1.08 min).
        /// </summary>
        private int timeLimit = 1;
        /// <summary>
        /// One timestamp per board, set from the server clock when a reply is handled. They start
        /// as DateTime.MinValue, which the Get methods treat as never fetched.
        /// </summary>
        private DateTime totalPowerRefreshTime;
        private DateTime totalStageRefreshTime;
        private DateTime totalBonusRefreshTime;
        private DateTime totalPvpDamageRefreshTime;
        private DateTime guildTotalPowerRefreshTime;
        private DateTime guildBattleRefreshTime;
        private DateTime activityPowerRefreshTime;
        /// <summary>
        /// Reward tables built from LocalData by InitLocalData, not from server replies.
        /// </summary>
        public List<RankRewardInfo> PowerRankRewardInfo;
        public List<RankRewardInfo> PvpDamageRewardInfo;
        /// <summary>
        /// Rank lists filled by the reply handlers. Each handler clears its list and rebuilds it
        /// only when the reply holds a JSON array.
        /// </summary>
        public List<PvpSimpleInfo> PowerRank;
        public List<ActivityPowerInfo> ActivityPowerRank;
        public List<PvpSimpleInfo> StageRank;
        public List<PvpSimpleInfo> BonusRank;
        public List<PvpDamageAccountInfo> PvpDamageRank;
        public List<GuildTotalPowerInfo> GuildTotalPowerRank;
        public List<GuildBattleRankInfo> GuildBattleRank;
        /// <summary>
        /// Own-guild rows from the latest guild replies. They stay null until the first successful
        /// guild power or guild battle reply arrives.
        /// </summary>
        public GuildTotalPowerInfo MyGuild;
        public GuildBattleRankInfo MyGuildBattleInfo;

        /// <summary>
        /// Creates every list up front so readers never meet a null list, even before any server
        /// reply.
        /// </summary>
        public EDTotalRankManager()
        {
            this.PowerRankRewardInfo = new List<RankRewardInfo>();
            this.PvpDamageRewardInfo = new List<RankRewardInfo>();
            this.PowerRank = new List<PvpSimpleInfo>();
            this.ActivityPowerRank = new List<ActivityPowerInfo>();
            this.StageRank = new List<PvpSimpleInfo>();
            this.BonusRank = new List<PvpSimpleInfo>();
            this.PvpDamageRank = new List<PvpDamageAccountInfo>();
            this.GuildTotalPowerRank = new List<GuildTotalPowerInfo>();
            this.GuildBattleRank = new List<GuildBattleRankInfo>();
        }

        /// <summary>
        /// Builds one leaderboard row from a reply entry. HeroUUID, Name, CurLevel, HeroType,
        /// Power, PvpRank, CurMaxStage and BonusScore are required. A missing or non-numeric value
        /// makes the lookup or parse fail, and the exception leaves the method. HeroType may be an
        /// enum name or a numeric string, as Enum.Parse accepts both.
        /// </summary>
        private PvpSimpleInfo CreateSimplePvpInfo(JsonData data, string type)
        {
            string pvpHeroUUID = data["HeroUUID"].ToString();
            string pvpHeroName = data["Name"].ToString();
            int level = int.Parse(data["CurLevel"].ToString());
            IxdeZo.Data.HeroType type2 = (IxdeZo.Data.HeroType) Enum.Parse(typeof(IxdeZo.Data.HeroType), data["HeroType"].ToString());
            int power = int.Parse(data["Power"].ToString());
            int rank = int.Parse(data["PvpRank"].ToString());
            int upgradeLevel = 0;
            // UpgradeLevel, CardType and Privilege are optional. Each defaults to 0 when its key
            // is absent, checked through the IDictionary view of the object.
            if (((IDictionary) data).Contains("UpgradeLevel"))
            {
                upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
            }
            int cardType = 0;
            if (((IDictionary) data).Contains("CardType"))
            {
                cardType = int.Parse(data["CardType"].ToString());
            }
            int privilege = 0;
            if (((IDictionary) data).Contains("Privilege"))
            {
                privilege = int.Parse(data["Privilege"].ToString());
            }
            int stage = int.Parse(data["CurMaxStage"].ToString());
            int score = int.Parse(data["BonusScore"].ToString());
            PvpSimpleInfo info = new PvpSimpleInfo(pvpHeroUUID, power, pvpHeroName, type2, level, rank, cardType, privilege, upgradeLevel, stage, score);
            // The type argument chooses which rank property receives CurrentRank. For "power", an
            // entry with CurrentRank 5 sets PowerRank = 5 and leaves BonusRank and StageRank
            // untouched. CurrentRank is read only for the three listed types, and any other type
            // string skips it.
            switch (type)
            {
                case "bonus":
                    info.BonusRank = int.Parse(data["CurrentRank"].ToString());
                    break;
                case "power":
                    info.PowerRank = int.Parse(data["CurrentRank"].ToString());
                    break;
                case "stage":
                    info.StageRank = int.Parse(data["CurrentRank"].ToString());
                    break;
            }
            return info;
        }

        /// <summary>
        /// Builds a PVP damage row from only HeroUUID, Name, PvpDamage and PvpRank. Extra fields in
        /// the entry are ignored.
        /// </summary>
        private PvpDamageAccountInfo CreatePvpDamageInfo(JsonData data)
        {
            string pvpHeroUUID = data["HeroUUID"].ToString();
            string pvpHeroName = data["Name"].ToString();
            int pvpDamage = int.Parse(data["PvpDamage"].ToString());
            int rank = int.Parse(data["PvpRank"].ToString());
            return new PvpDamageAccountInfo(pvpHeroUUID, pvpHeroName, rank, pvpDamage);
        }

        /// <summary>
        /// Cache check: the timestamp must lie past the fixed cutoff date, which DateTime.MinValue
        /// falls before, and be under timeLimit minutes old. On a hit, listeners get the event and
        /// read ActivityPowerRank as it stands. On a miss, the reply arrives later through
        /// OnServerMessage.
        /// </summary>
        public void GetActivityPowerRank()
        {
            if ((this.ActivityPowerRefreshTime >= new DateTime(0x76c, 1, 1)) && (((MonoSingleton<ServerManager>.Instance.CurrentServerTime - this.ActivityPowerRefreshTime).TotalMinutes < this.timeLimit)))
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "getActivityPowerRank");
            }
            else
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getActivityPowerRank", data, "getActivityPowerRank");
            }
        }

        /// <summary>
        /// Handles a getActivityPowerRank reply. The player's own rank goes into CurHero.PowerRank,
        /// the same property HandlerPowerRank writes.
        /// </summary>
        private void HandlerActivityPowerRank(JsonData data)
        {
            JsonData arrayData = data["pvpRank"];
            int myRank = int.Parse(data["myRank"].ToString());
            User.Me.CurHero.PowerRank = myRank;
            // The timestamp is set before the array check. After a reply whose pvpRank is not an
            // array, a Get within the next minute still answers from the list already held.
            this.ActivityPowerRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            // Rows hold only HeroUUID, Name and CurrentRank. The list is cleared only on this
            // path, so a bad reply keeps the previous rows.
            if (arrayData.GetJsonType() == JsonType.Array)
            {
                this.ActivityPowerRank.Clear();
                for (int i = 0; i < arrayData.Count; i++)
                {
                    string hashUId = arrayData[i]["HeroUUID"].ToString();
                    string name = arrayData[i]["Name"].ToString();
                    int currentRank = int.Parse(arrayData[i]["CurrentRank"].ToString());
                    ActivityPowerInfo item = new ActivityPowerInfo(hashUId, name, currentRank);
                    this.ActivityPowerRank.Add(item);
                }
                Singleton<MessageManager>.Instance.CastEvent("Data", "getActivityPowerRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend power rank request");
            }
        }

        /// <summary>
        /// Same flow as HandlerPowerRank, but rows come from CreateSimplePvpInfo with "bonus" so
        /// each gets BonusRank. The player's rank is written to CurHero.BonusRank.
        /// </summary>
        private void HandlerBonusRank(JsonData data)
        {
            JsonData arrayData = data["pvpRank"];
            int myRank = int.Parse(data["myRank"].ToString());
            User.Me.CurHero.BonusRank = myRank;
            this.TotalBonusRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (arrayData.GetJsonType() == JsonType.Array)
            {
                this.BonusRank.Clear();
                for (int i = 0; i < arrayData.Count; i++)
                {
                    PvpSimpleInfo item = this.CreateSimplePvpInfo(arrayData[i], "bonus");
                    this.BonusRank.Add(item);
                }
                Singleton<MessageManager>.Instance.CastEvent("Data", "getBonusRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        /// <summary>
        /// Same one-minute cache as the other Get methods. The request key and the raised event are
        /// both "getBonusRank".
        /// </summary>
        public void GetBonusRank()
        {
            if ((this.TotalBonusRefreshTime >= new DateTime(0x76c, 1, 1)) && (((MonoSingleton<ServerManager>.Instance.CurrentServerTime - this.TotalBonusRefreshTime).TotalMinutes < this.timeLimit)))
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "getBonusRank");
            }
            else
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getBonusRank", data, "getBonusRank");
            }
        }

        /// <summary>
        /// Subscribes to every server message. OnServerMessage then filters by key, so calling this
        /// twice would handle each reply twice.
        /// </summary>
        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += new ServerManager.OnServerMessageDelegate(this.OnServerMessage);
        }

        /// <summary>
        /// The attribute's string list names the InitLocalData methods of other managers alongside
        /// this one.
        /// </summary>
        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // Clearing first makes repeated calls rebuild the reward tables instead of appending
            // duplicates.
            this.PowerRankRewardInfo.Clear();
            this.PvpDamageRewardInfo.Clear();
            MonoSingleton<LocalData>.Instance.PowerRankRewardList.ForEach(delegate (RankRewardData t) {
                this.PowerRankRewardInfo.Add(new RankRewardInfo(t));
            });
            MonoSingleton<LocalData>.Instance.PvpDamageRewardList.ForEach(delegate (RankRewardData t) {
                this.PvpDamageRewardInfo.Add(new RankRewardInfo(t));
            });
        }

        /// <summary>
        /// Only this handler checks isSuccess. A false reply shows the server's error text, leaves
        /// the list, MyGuildBattleInfo and the timestamp unchanged, and raises no event.
        /// </summary>
        private void HandlerGuildBattleRank(JsonData data)
        {
            if ((bool) data["isSuccess"])
            {
                JsonData arrayData = data["guildBattleRank"];
                // myRank is re-serialized to JSON and deserialized into a typed object, as each
                // array entry is below.
                this.MyGuildBattleInfo = JsonHelper.Deserialize<GuildBattleRankInfo>(data["myRank"].ToJson());
                this.GuildBattleRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
                if (arrayData.GetJsonType() == JsonType.Array)
                {
                    this.GuildBattleRank.Clear();
                    for (int i = 0; i < arrayData.Count; i++)
                    {
                        GuildBattleRankInfo item = JsonHelper.Deserialize<GuildBattleRankInfo>(arrayData[i].ToJson());
                        this.GuildBattleRank.Add(item);
                    }
                    Singleton<MessageManager>.Instance.CastEvent("Data", "getGuildBattleRank");
                }
                else
                {
                    Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
                }
            }
            else
            {
                // data["error"] must be present on failure replies for this message to be built.
                MessageHelper.ShowShortMessage(data["error"].ToString());
            }
        }

        /// <summary>
        /// Guild power replies are not checked for isSuccess. myRank and guildTotalPowerRank are
        /// read directly, and MyGuild is replaced before the array check.
        /// </summary>
        private void HandlerGuildTotalPowerRank(JsonData data)
        {
            JsonData arrayData = data["guildTotalPowerRank"];
            this.MyGuild = JsonHelper.Deserialize<GuildTotalPowerInfo>(data["myRank"].ToJson());
            this.GuildTotalPowerRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (arrayData.GetJsonType() == JsonType.Array)
            {
                this.GuildTotalPowerRank.Clear();
                for (int i = 0; i < arrayData.Count; i++)
                {
                    GuildTotalPowerInfo item = JsonHelper.Deserialize<GuildTotalPowerInfo>(arrayData[i].ToJson());
                    this.GuildTotalPowerRank.Add(item);
                }
                Singleton<MessageManager>.Instance.CastEvent("Data", "getGuildTotalPowerRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        /// <summary>
        /// Expects pvpRank (array) and myRank (integer). myRank goes to CurHero.PowerRank, and each
        /// entry is built with type "power".
        /// </summary>
        private void HandlerPowerRank(JsonData data)
        {
            JsonData arrayData = data["pvpRank"];
            int myRank = int.Parse(data["myRank"].ToString());
            User.Me.CurHero.PowerRank = myRank;
            this.TotalPowerRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (arrayData.GetJsonType() == JsonType.Array)
            {
                this.PowerRank.Clear();
                for (int i = 0; i < arrayData.Count; i++)
                {
                    PvpSimpleInfo item = this.CreateSimplePvpInfo(arrayData[i], "power");
                    this.PowerRank.Add(item);
                }
                Singleton<MessageManager>.Instance.CastEvent("Data", "getPowerRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend power rank request");
            }
        }

        /// <summary>
        /// Rows are built by CreatePvpDamageInfo, and the player's rank goes to
        /// CurHero.PvpDamageRank.
        /// </summary>
        private void HandlerPvpDamageRank(JsonData data)
        {
            JsonData arrayData = data["pvpRank"];
            int myRank = int.Parse(data["myRank"].ToString());
            User.Me.CurHero.PvpDamageRank = myRank;
            this.TotalPvpDamageRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (arrayData.GetJsonType() == JsonType.Array)
            {
                this.PvpDamageRank.Clear();
                for (int i = 0; i < arrayData.Count; i++)
                {
                    PvpDamageAccountInfo item = this.CreatePvpDamageInfo(arrayData[i]);
                    this.PvpDamageRank.Add(item);
                }
                Singleton<MessageManager>.Instance.CastEvent("Data", "getPvpDamageRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        /// <summary>
        /// Rows are built with type "stage", and the player's rank goes to CurHero.StageRank.
        /// </summary>
        private void HandlerStageRank(JsonData data)
        {
            JsonData arrayData = data["pvpRank"];
            int myRank = int.Parse(data["myRank"].ToString());
            User.Me.CurHero.StageRank = myRank;
            this.TotalStageRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (arrayData.GetJsonType() == JsonType.Array)
            {
                this.StageRank.Clear();
                for (int i = 0; i < arrayData.Count; i++)
                {
                    PvpSimpleInfo item = this.CreateSimplePvpInfo(arrayData[i], "stage");
                    this.StageRank.Add(item);
                }
                Singleton<MessageManager>.Instance.CastEvent("Data", "getStageRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        /// <summary>
        /// Dispatches server replies by key. The checks are separate ifs, but the keys are distinct
        /// strings, so one reply reaches at most one handler. Unknown keys are ignored.
        /// </summary>
        public void OnServerMessage(string key, JsonData json)
        {
            if (key == "getPowerRank")
            {
                this.HandlerPowerRank(json);
            }
            if (key == "getActivityPowerRank")
            {
                this.HandlerActivityPowerRank(json);
            }
            if (key == "getStageRank")
            {
                this.HandlerStageRank(json);
            }
            if (key == "getBonusRank")
            {
                this.HandlerBonusRank(json);
            }
            if (key == "getPvpDamageRank")
            {
                this.HandlerPvpDamageRank(json);
            }
            if (key == "getGuildTotalPowerRank")
            {
                this.HandlerGuildTotalPowerRank(json);
            }
            // The guild battle request and reply use "getGuildBattleTotalRank", but the handler
            // raises "getGuildBattleRank" for listeners.
            if (key == "getGuildBattleTotalRank")
            {
                this.HandlerGuildBattleRank(json);
            }
        }

        /// <summary>
        /// Sets the listed timestamps to DateTime.MinValue, which falls before the cutoff, so the
        /// next Get for each of those boards sends a request. The lists keep their contents until a
        /// reply replaces them.
        /// </summary>
        public void ResetRankData()
        {
            this.TotalPowerRefreshTime = DateTime.MinValue;
            this.TotalStageRefreshTime = DateTime.MinValue;
            this.TotalBonusRefreshTime = DateTime.MinValue;
            this.TotalPvpDamageRefreshTime = DateTime.MinValue;
            this.GuildTotalPowerRefreshTime = DateTime.MinValue;
            this.ActivityPowerRefreshTime = DateTime.MinValue;
        }

        /// <summary>
        /// Plain accessors over the timestamp fields. Handlers write them through these properties,
        /// and so can outside code.
        /// </summary>
        public DateTime TotalPowerRefreshTime
        {
            get
            {
                return this.totalPowerRefreshTime;
            }
            set
            {
                this.totalPowerRefreshTime = value;
            }
        }
        public DateTime TotalStageRefreshTime
        {
            get
            {
                return this.totalStageRefreshTime;
            }
            set
            {
                this.totalStageRefreshTime = value;
            }
        }
        public DateTime TotalBonusRefreshTime
        {
            get
            {
                return this.totalBonusRefreshTime;
            }
            set
            {
                this.totalBonusRefreshTime = value;
            }
        }
        public DateTime TotalPvpDamageRefreshTime
        {
            get
            {
                return this.totalPvpDamageRefreshTime;
            }
            set
            {
                this.totalPvpDamageRefreshTime = value;
            }
        }
        public DateTime GuildTotalPowerRefreshTime
        {
            get
            {
                return this.guildTotalPowerRefreshTime;
            }
            set
            {
                this.guildTotalPowerRefreshTime = value;
            }
        }
        public DateTime GuildBattleRefreshTime
        {
            get
            {
                return this.guildBattleRefreshTime;
            }
            set
            {
                this.guildBattleRefreshTime = value;
            }
        }

        public DateTime ActivityPowerRefreshTime
        {
            get
            {
                return this.activityPowerRefreshTime;
            }
            set
            {
                this.activityPowerRefreshTime = value;
            }
        }
        /// <summary>
        /// The request goes out under "getGuildBattleTotalRank", while a cache hit raises
        /// "getGuildBattleRank", the same event the handler raises after a reply.
        /// </summary>
        public void GetGuildBattleRank()
        {
            if ((this.GuildBattleRefreshTime >= new DateTime(0x76c, 1, 1)) && (((MonoSingleton<ServerManager>.Instance.CurrentServerTime - this.GuildBattleRefreshTime).TotalMinutes < this.timeLimit)))
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "getGuildBattleRank");
            }
            else
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                // The hero UUID is the only request field. The third argument repeats the key that
                // OnServerMessage matches on.
                MonoSingleton<ServerManager>.Instance.Send("getGuildBattleTotalRank", data, "getGuildBattleTotalRank");
            }
        }

        /// <summary>
        /// One-minute cache over GuildTotalPowerRefreshTime. The request, reply key and event all
        /// use "getGuildTotalPowerRank".
        /// </summary>
        public void GetGuildPowerRank()
        {
            if ((this.GuildTotalPowerRefreshTime >= new DateTime(0x76c, 1, 1)) && (((MonoSingleton<ServerManager>.Instance.CurrentServerTime - this.GuildTotalPowerRefreshTime).TotalMinutes < this.timeLimit)))
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "getGuildTotalPowerRank");
            }
            else
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getGuildTotalPowerRank", data, "getGuildTotalPowerRank");
            }
        }

        /// <summary>
        /// Cache hit or fresh request for the power board. User.Me.CurHero must be set, since its
        /// HeroUUID is read on the request path.
        /// </summary>
        public void GetPowerRank()
        {
            if ((this.TotalPowerRefreshTime >= new DateTime(0x76c, 1, 1)) && (((MonoSingleton<ServerManager>.Instance.CurrentServerTime - this.TotalPowerRefreshTime).TotalMinutes < this.timeLimit)))
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "getPowerRank");
            }
            else
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getPowerRank", data, "getPowerRank");
            }
        }

        /// <summary>
        /// Same pattern for PVP damage. A reply refills PvpDamageRank and updates
        /// CurHero.PvpDamageRank before the event fires.
        /// </summary>
        public void GetPvpDamageRank()
        {
            if ((this.TotalPvpDamageRefreshTime >= new DateTime(0x76c, 1, 1)) && (((MonoSingleton<ServerManager>.Instance.CurrentServerTime - this.TotalPvpDamageRefreshTime).TotalMinutes < this.timeLimit)))
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "getPvpDamageRank");
            }
            else
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getPvpDamageRank", data, "getPvpDamageRank");
            }
        }

        /// <summary>
        /// Same pattern for the stage board. A reply refills StageRank with StageRank set on each
        /// row from CurrentRank.
        /// </summary>
        public void GetStageRank()
        {
            if ((this.TotalStageRefreshTime >= new DateTime(0x76c, 1, 1)) && (((MonoSingleton<ServerManager>.Instance.CurrentServerTime - this.TotalStageRefreshTime).TotalMinutes < this.timeLimit)))
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "getStageRank");
            }
            else
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getStageRank", data, "getStageRank");
            }
        }
    }
}

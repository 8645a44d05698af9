// Stand-in for the game server's storage: accounts, heroes and the data the client saves, kept in memory and, when it
// is given a file (--store FILE), read from that JSON file at start and written back to it whenever it changes.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    public class HeroRecord
    {
        public string HeroUUID;
        public string HeroType;
        public string UserHeroName;
        public int UserHeroLevel = 1;
        public int UserHeroPower;
        public string Tick = "";
        public long LastTime;
        /// <summary>The day (UTC, yyyy-MM-dd) the client last confirmed its daily reset (confirmRefresh); until then each login asks for it.</summary>
        public string DailyResetDay = "";
        public int FriendCoinReceiveLeft = 20;
        public int FriendCoinSendLeft = 20;
        /// <summary>The heroes (UUIDs) this hero is friends with, and those whose friend request waits for it.</summary>
        public List<string> Friends = new List<string>();
        public List<string> FriendRequests = new List<string>();
        /// <summary>The hero's activity and turn-plate saves (JSON texts), sent back as recoveryData.heroOtherRewardsData.</summary>
        public Dictionary<string, string> OtherRewards = new Dictionary<string, string>
        {
            { "plate", "{}" }, { "privilege_plate", "{}" }, { "pet_activity", "{}" }, { "weekly_activity", "[]" }, { "develop_fund", "{}" }
        };
        /// <summary>The newest payload of each save event, sent back as recoveryData.</summary>
        public Dictionary<string, JsonData> Saved = new Dictionary<string, JsonData>();
        /// <summary>The days (UTC, yyyy-MM-dd) the hero entered the game, and the activity steps claimed ("activity:step").</summary>
        public List<string> LoginDays = new List<string>();
        public List<string> ActivityReceived = new List<string>();
        /// <summary>The diamonds the hero spent (logConsumeMoney), by day (UTC, yyyy-MM-dd).</summary>
        public Dictionary<string, int> DiamondsSpent = new Dictionary<string, int>();
        /// <summary>The gift codes the hero redeemed.</summary>
        public List<string> CodesUsed = new List<string>();
        /// <summary>The hero's pet lottery score (recordPetActivity).</summary>
        public int PetActivityScore;
        /// <summary>The hero's place on the arena ladder (0: not placed yet), its arena fights, newest last (JSON texts), and the damage its attacks dealt.</summary>
        public int PvpRank;
        public List<string> PvpRecords = new List<string>();
        public long PvpDamage;
        /// <summary>The hero's invasion score and its won and lost invasion fights.</summary>
        public int BonusScore;
        public int WinCount;
        public int LoseCount;
        /// <summary>The orders issued for the hero's purchases, oldest first (see Purchases).</summary>
        public List<OrderRecord> Orders = new List<OrderRecord>();
        /// <summary>The draws and buys the client recorded (recordDrawing, recordStore), as the JSON texts it sent, newest last.</summary>
        public List<string> Records = new List<string>();
        /// <summary>The hero's mails, oldest first.</summary>
        public List<MailRecord> Mails = new List<MailRecord>();
        /// <summary>The hero's soul coins: the guild battle grants them, the battle store spends them (GuildBattle.cs).</summary>
        public int SoulCoins;
    }

    /// <summary>A mail to a hero: its text, its tag (Normal, Purchase, Compensate) and its rewards, each {Type, Value, ID}.</summary>
    public class MailRecord
    {
        public string MailId;
        public string MailTitle;
        public string MailText;
        public string SenderName;
        public string SendTime;
        public string Tag = "Normal";
        public bool IsReceived;
        /// <summary>The rewards as JSON objects {"Type":"Diamond","Value":50,"ID":0} (CommonRewardType names).</summary>
        public List<string> Rewards = new List<string>();
    }

    /// <summary>A red pack sent to a chat room: its diamonds split in TotalNum shares, and who opened which.</summary>
    public class RedPackRecord
    {
        public int ID;
        public string RoomId;
        public string SenderUUID;
        public string SenderName;
        public string SenderHeroType;
        public string Content;
        public string Type;
        public int TotalDiamond;
        public int TotalNum;
        public long SendTime;
        /// <summary>(hero UUID, hero name, diamonds) of each opening, in order.</summary>
        public List<string[]> Opened = new List<string[]>();
    }

    public class AccountRecord
    {
        public string UserId;
        public string UserName;
        public bool Locked;
        public DateTime CreatedTime = DateTime.Now;
        public List<string> CheatReports = new List<string>();
        public List<HeroRecord> Heroes = new List<HeroRecord>();
    }

    /// <summary>A guild: its card, its members (hero UUIDs, the founder first) and the donations of the day.</summary>
    public class GuildRecord
    {
        public string GuildID;
        public string GuildName;
        public int GuildIconID;
        public int GuildLevel = 1;
        public int GuildEXP;
        public string TermsOfEntry;
        public int NeedPower;
        public string Description;
        public List<string> Members = new List<string>();
        /// <summary>Today's donations (hero name, level), newest last; DonateDay is the UTC day they belong to.</summary>
        public List<string> DonateNames = new List<string>();
        public List<int> DonateLevels = new List<int>();
        public string DonateDay = "";
        /// <summary>Today's genius fragment gifts: fragments each member received (key: hero UUID) and the givers, one entry a gift; GiftDay is their UTC day.</summary>
        public Dictionary<string, int> GiftsReceived = new Dictionary<string, int>();
        public List<string> Givers = new List<string>();
        public string GiftDay = "";
        /// <summary>Damage dealt to each guild boss (key: boss ID) and by each member (key: hero UUID).</summary>
        public Dictionary<string, long> BossDamage = new Dictionary<string, long>();
        public Dictionary<string, long> MemberBossDamage = new Dictionary<string, long>();
        /// <summary>The guild boss fights started today (one hero UUID each); BossDay is the UTC day they belong to.</summary>
        public List<string> BossFights = new List<string>();
        public string BossDay = "";
        /// <summary>The members the guild enlisted for the guild battle (hero UUIDs).</summary>
        public List<string> Enlisted = new List<string>();
        /// <summary>The guild's part in the current guild battle (GuildBattle.cs).</summary>
        public GuildBattleRecord Battle = new GuildBattleRecord();
        /// <summary>The guild's battle score: 1000 at first, moved by each battle's result (GuildBattle.cs).</summary>
        public int MMR = 1000;
    }

    /// <summary>The world boss of the day (UTC, Day): the boss fought and the damage each hero dealt to it (key: hero UUID).</summary>
    public class WorldBossRecord
    {
        public string Day = "";
        public int BossID = 1;
        public Dictionary<string, long> Damage = new Dictionary<string, long>();
    }

    public class Store
    {
        private readonly object gate = new object();
        private readonly Dictionary<string, AccountRecord> accounts = new Dictionary<string, AccountRecord>();
        private int nextUserId = 10000;
        /// <summary>The guilds heroes founded, in the order they were founded.</summary>
        public List<GuildRecord> Guilds = new List<GuildRecord>();
        /// <summary>When the first guild battle began (Unix seconds; 0: not yet asked for); the battles follow one another from it.</summary>
        public long GuildBattleStart;
        public WorldBossRecord WorldBoss = new WorldBossRecord();
        /// <summary>The JSON file the store is kept in (null: memory only).</summary>
        private readonly string file;

        public Store()
        {
        }

        /// <summary>A store kept in the file: its accounts, heroes and saves are read from it when it exists.</summary>
        public Store(string file)
        {
            this.file = file;
            if (File.Exists(file))
            {
                var saved = JsonMapper.ToObject<StoreFile>(File.ReadAllText(file));
                nextUserId = saved.NextUserId;
                foreach (var account in saved.Accounts)
                {
                    accounts[account.UserName] = account;
                }
                Guilds = saved.Guilds ?? Guilds;
                GuildBattleStart = saved.GuildBattleStart;
                WorldBoss = saved.WorldBoss ?? WorldBoss;
            }
        }

        /// <summary>Writes the whole store (not the Received log) to its file, if it has one: a temporary file moved over it.</summary>
        public void Write()
        {
            if (file == null)
            {
                return;
            }
            lock (gate)
            {
                var writer = new JsonWriter { PrettyPrint = true };
                JsonMapper.ToJson(new StoreFile { NextUserId = nextUserId, Accounts = new List<AccountRecord>(accounts.Values), Guilds = Guilds, GuildBattleStart = GuildBattleStart, WorldBoss = WorldBoss }, writer);
                File.WriteAllText(file + ".tmp", writer.ToString());
                File.Move(file + ".tmp", file, true);
            }
        }

        /// <summary>Every event the WebSocket sessions received, in order: (event name, data).</summary>
        public List<KeyValuePair<string, JsonData>> Received = new List<KeyValuePair<string, JsonData>>();

        /// <summary>The red packs sent since the server started (kept in memory only).</summary>
        public List<RedPackRecord> RedPacks = new List<RedPackRecord>();

        public AccountRecord GetOrCreateAccount(string userName, out bool created)
        {
            lock (gate)
            {
                AccountRecord account;
                created = !accounts.TryGetValue(userName, out account);
                if (created)
                {
                    account = new AccountRecord { UserName = userName, UserId = (nextUserId++).ToString() };
                    accounts[userName] = account;
                    Write();
                }
                return account;
            }
        }

        public AccountRecord FindAccount(string userName)
        {
            lock (gate)
            {
                AccountRecord account;
                accounts.TryGetValue(userName, out account);
                return account;
            }
        }

        public HeroRecord FindHero(string heroUUID, out AccountRecord owner)
        {
            lock (gate)
            {
                foreach (var account in accounts.Values)
                {
                    foreach (var hero in account.Heroes)
                    {
                        if (hero.HeroUUID == heroUUID)
                        {
                            owner = account;
                            return hero;
                        }
                    }
                }
                owner = null;
                return null;
            }
        }

        public HeroRecord FindHero(string heroUUID)
        {
            AccountRecord owner;
            return FindHero(heroUUID, out owner);
        }

        /// <summary>Every hero of every account.</summary>
        public List<HeroRecord> AllHeroes()
        {
            lock (gate)
            {
                var heroes = new List<HeroRecord>();
                foreach (var account in accounts.Values)
                {
                    heroes.AddRange(account.Heroes);
                }
                return heroes;
            }
        }

        public bool NameTaken(string heroName)
        {
            lock (gate)
            {
                foreach (var account in accounts.Values)
                {
                    if (account.Heroes.Exists(h => h.UserHeroName == heroName))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public HeroRecord AddHero(AccountRecord account, string heroType, string heroName)
        {
            lock (gate)
            {
                var hero = new HeroRecord
                {
                    HeroUUID = Guid.NewGuid().ToString("N"),
                    HeroType = heroType,
                    UserHeroName = heroName,
                    LastTime = Clock.Now()
                };
                account.Heroes.Add(hero);
                Write();
                return hero;
            }
        }

        /// <summary>The guild the hero is a member of, or null.</summary>
        public GuildRecord GuildOf(string heroUUID)
        {
            lock (gate)
            {
                return Guilds.Find(g => g.Members.Contains(heroUUID));
            }
        }

        public void Record(string eventName, JsonData data)
        {
            lock (gate)
            {
                Received.Add(new KeyValuePair<string, JsonData>(eventName, data));
            }
        }

        public List<KeyValuePair<string, JsonData>> ReceivedSnapshot()
        {
            lock (gate)
            {
                return new List<KeyValuePair<string, JsonData>>(Received);
            }
        }

        /// <summary>Fields the server keeps under another name than the client saves them with (event, sent name, stored name).</summary>
        private static readonly string[][] StoredNames =
        {
            new[] { "heroAttriData", "LeftAttri", "LeftAttribute" }
        };

        public void Save(HeroRecord hero, string eventName, JsonData data)
        {
            lock (gate)
            {
                foreach (var rename in StoredNames)
                {
                    if (rename[0] == eventName && data.IsObject && data.ContainsKey(rename[1]))
                    {
                        // A copy: the event as received stays as it came.
                        data = JsonMapper.ToObject(data.ToJson());
                        data[rename[2]] = data[rename[1]];
                        ((System.Collections.IDictionary)data).Remove(rename[1]);
                    }
                }
                hero.Saved[eventName] = data;
                if (eventName == "heroCommonData")
                {
                    int level;
                    if (data.ContainsKey("CurLevel") && int.TryParse(data["CurLevel"].ToString(), out level))
                    {
                        hero.UserHeroLevel = level;
                    }
                    int power;
                    if (data.ContainsKey("CurrentPower") && int.TryParse(data["CurrentPower"].ToString(), out power))
                    {
                        hero.UserHeroPower = power;
                    }
                }
                Write();
            }
        }

        public void SaveOtherReward(HeroRecord hero, string key, JsonData value)
        {
            lock (gate)
            {
                hero.OtherRewards[key] = value.IsString ? (string)value : value.ToJson();
                Write();
            }
        }

        /// <summary>Save events the server keeps in one record under another name (event, record); records shared by several events hold all their fields.</summary>
        private static readonly Dictionary<string, string> RecoveryKeys = new Dictionary<string, string>
        {
            { "happySeven", "happySevenData" },
            { "petFrag", "petData" }, { "petSlot", "petData" }, { "petDrawing", "petData" }, { "petEgg", "petData" }, { "petGift", "petData" }
        };

        /// <summary>The records a hero has before the client first saves them (the client reads them on every full load).</summary>
        private static readonly Dictionary<string, string> DefaultRecovery = new Dictionary<string, string>
        {
            { "purchaseSevenDaily", "{\"PurchaseSevenDaily\":\"[]\"}" },
            { "petData", "{\"PetData\":\"[]\",\"PetFragData\":\"[]\",\"PetSlotData\":\"[]\",\"PetDrawingData\":\"[]\",\"PetEggData\":\"[]\",\"PetGiftData\":\"[]\"}" }
        };

        /// <summary>The hero's saved records in the shape the client reads them on a full load (selectHero with NeedAllData, recoveryData).</summary>
        public JsonData RecoveryData(HeroRecord hero)
        {
            lock (gate)
            {
                var recovery = new JsonData();
                recovery.SetJsonType(JsonType.Object);
                foreach (var pair in DefaultRecovery)
                {
                    recovery[pair.Key] = JsonMapper.ToObject(pair.Value);
                }
                foreach (var pair in hero.Saved)
                {
                    if (pair.Key == "saveBlackListData")
                    {
                        // The block list is kept as the text the client sent and read back as that text.
                        if (pair.Value.IsObject && pair.Value.ContainsKey("blackList"))
                        {
                            recovery["blackListData"] = pair.Value["blackList"];
                        }
                        continue;
                    }
                    string key;
                    if (!RecoveryKeys.TryGetValue(pair.Key, out key))
                    {
                        key = pair.Key;
                    }
                    if (recovery.ContainsKey(key) && recovery[key].IsObject && pair.Value.IsObject)
                    {
                        foreach (string field in pair.Value.Keys)
                        {
                            recovery[key][field] = pair.Value[field];
                        }
                    }
                    else
                    {
                        recovery[key] = pair.Value;
                    }
                }
                var other = new JsonData();
                other.SetJsonType(JsonType.Object);
                foreach (var pair in hero.OtherRewards)
                {
                    other[pair.Key] = pair.Value;
                }
                recovery["heroOtherRewardsData"] = other;
                return recovery;
            }
        }
    }

    /// <summary>The store file's contents.</summary>
    public class StoreFile
    {
        public int NextUserId;
        public List<AccountRecord> Accounts = new List<AccountRecord>();
        public List<GuildRecord> Guilds = new List<GuildRecord>();
        public long GuildBattleStart;
        public WorldBossRecord WorldBoss;
    }

    public static class Clock
    {
        /// <summary>Unix time in seconds, as the client's time stamps are.</summary>
        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>Today's date (UTC, yyyy-MM-dd), the day the daily counters and records belong to.</summary>
        public static string Today()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd");
        }
    }
}

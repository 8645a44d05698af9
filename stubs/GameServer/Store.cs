// Stand-in for the game server's storage: accounts, heroes and the data the client saves, kept in memory.
using System;
using System.Collections.Generic;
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
        /// <summary>The day (UTC, yyyy-MM-dd) the daily counters were last reset; another day asks the client to reset them.</summary>
        public string DailyResetDay = "";
        public int FriendCoinReceiveLeft = 20;
        public int FriendCoinSendLeft = 20;
        /// <summary>The newest payload of each save event, sent back as recoveryData.</summary>
        public Dictionary<string, JsonData> Saved = new Dictionary<string, JsonData>();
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

    public class Store
    {
        private readonly object gate = new object();
        private readonly Dictionary<string, AccountRecord> accounts = new Dictionary<string, AccountRecord>();
        private int nextUserId = 10000;

        /// <summary>Every event the WebSocket sessions received, in order: (event name, data).</summary>
        public List<KeyValuePair<string, JsonData>> Received = new List<KeyValuePair<string, JsonData>>();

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
                return hero;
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

        public void Save(HeroRecord hero, string eventName, JsonData data)
        {
            lock (gate)
            {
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
            }
        }

        public JsonData RecoveryData(HeroRecord hero)
        {
            lock (gate)
            {
                var recovery = new JsonData();
                recovery.SetJsonType(JsonType.Object);
                foreach (var pair in hero.Saved)
                {
                    recovery[pair.Key] = pair.Value;
                }
                return recovery;
            }
        }
    }

    public static class Clock
    {
        /// <summary>Unix time in seconds, as the client's time stamps are.</summary>
        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}

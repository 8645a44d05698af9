// Stand-in for the game server's guild battle: one schedule for every guild (enlisting, matching, preparing, fighting,
// then the report until the next battle), run by the server's clock from the start kept in the store; each guild's
// battle (guards, attacks, encouragements, fight log, uploaded lineups) is kept in its GuildRecord, and once its fighting
// is over its result moves the guild's MMR. Each attack earns the hero soul coins, which the battle store spends.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>A guild's part in the current battle; a new battle (Cycle) starts it afresh.</summary>
    public class GuildBattleRecord
    {
        public long Cycle;
        /// <summary>The guards (hero UUIDs) in each of the guild's buildings (key: building ID 1-5).</summary>
        public Dictionary<string, List<string>> Guards = new Dictionary<string, List<string>>();
        /// <summary>The guild's guards beaten by the enemy.</summary>
        public List<string> Defeated = new List<string>();
        /// <summary>One hero UUID per attack the guild's members made.</summary>
        public List<string> Attacks = new List<string>();
        /// <summary>The score each member won (key: hero UUID).</summary>
        public Dictionary<string, int> Scores = new Dictionary<string, int>();
        public int HPEncourages;
        public int AtkEncourages;
        /// <summary>The encouragements ({name, diamondCost, isHP}) and the fights ({ourName, enemyName, ...}) as JSON texts, oldest first.</summary>
        public List<string> EncourageLog = new List<string>();
        public List<string> FightLog = new List<string>();
        /// <summary>The lineups the members uploaded (key: hero UUID), as JSON texts of the hero as others fight it.</summary>
        public Dictionary<string, string> Lineups = new Dictionary<string, string>();
        /// <summary>Whether the battle's result has moved the guild's MMR.</summary>
        public bool Settled;
    }

    public static class GuildBattle
    {
        public static readonly string[] Stages = { "Enlisting", "Matching", "Preparing", "Fighting", "WaitingNext" };
        private const int MaxEnlisted = 15;
        private const int MaxGuards = 3;
        private const int AttacksPerBattle = 2;
        private const int MaxEncourages = 20;
        private const int MMRDelta = 20;
        /// <summary>The soul coins of the attend reward the client shows for each attack (GuildBattleManager.GetAttendReward).</summary>
        private const int AttendSoulCoins = 100;
        private static readonly int[] BuildingScores = { 100, 100, 150, 150, 200 };

        /// <summary>The reply to a guild battle event of the hero.</summary>
        public static JsonData Event(ServerApp app, HeroRecord hero, string eventName, JsonData data)
        {
            var guild = hero == null ? null : app.Store.GuildOf(hero.HeroUUID);
            if (guild == null)
            {
                return Error("not in a guild");
            }
            long cycle;
            int remain;
            Settle(app);
            string stage = Stage(app, out cycle, out remain);
            var battle = guild.Battle;
            var enemy = stage == "Enlisting" ? null : Enemy(app, guild);
            bool enlisted = guild.Enlisted.Contains(hero.HeroUUID);
            string uuid;
            switch (eventName)
            {
                case "getGuildBattleBasicData":
                    return Ok("basicData", GameSession.Obj("myScore", Score(battle, hero.HeroUUID), "myGuildMMR", guild.MMR, "myGuildRank", ByMMR(app.Store).IndexOf(guild) + 1,
                        "currentRemainSecond", remain, "isEnlisted", enlisted, "curAtkEncCount", battle.AtkEncourages, "curHPEncCount", battle.HPEncourages,
                        "mySoulCoinNumber", hero.SoulCoins, "currentState", stage));
                case "uploadEnlistInfo":
                    var chosen = new List<string>();
                    for (int i = 0; i < data["UUIDList"].Count; i++)
                    {
                        chosen.Add(data["UUIDList"][i]["UUID"].ToString());
                    }
                    if (stage != "Enlisting")
                    {
                        return Error("the enlisting is over");
                    }
                    if (chosen.Count > MaxEnlisted || !chosen.TrueForAll(guild.Members.Contains))
                    {
                        return Error("at most 15 members of the guild can be enlisted");
                    }
                    guild.Enlisted = chosen;
                    break;
                case "getPrepareStageInfo":
                    return Ok("prepareStageData", PrepareData(app, guild));
                case "addGuardToBuild":
                case "retreatGuardFromBuild":
                    string build = data["buildID"].ToString();
                    uuid = data["guardUUID"].ToString();
                    if (stage != "Preparing" || guild.Members[0] != hero.HeroUUID)
                    {
                        return Error("only the president places guards, while the battle is prepared");
                    }
                    if (!battle.Guards.ContainsKey(build))
                    {
                        battle.Guards[build] = new List<string>();
                    }
                    if (eventName == "retreatGuardFromBuild")
                    {
                        battle.Guards[build].Remove(uuid);
                    }
                    else if (!guild.Enlisted.Contains(uuid) || battle.Guards.Values.Any(l => l.Contains(uuid)) || battle.Guards[build].Count >= MaxGuards)
                    {
                        return Error("this member cannot guard this building");
                    }
                    else
                    {
                        battle.Guards[build].Add(uuid);
                    }
                    app.Store.Write();
                    return Ok("prepareStageData", PrepareData(app, guild));
                case "getFightStageInfo":
                    var enemyBattle = enemy == null ? new GuildBattleRecord() : enemy.Battle;
                    var map = Buildings(app, guild, 0);
                    var enemyMap = enemy == null ? GameSession.EmptyArray() : Buildings(app, enemy, 5);
                    for (int i = 0; i < enemyMap.Count; i++)
                    {
                        map.Add(enemyMap[i]);
                    }
                    return Ok("fightStageData", GameSession.Obj("myChanceRemain", AttacksPerBattle - battle.Attacks.Count(a => a == hero.HeroUUID),
                        "enemyHPEncCount", enemyBattle.HPEncourages, "enemyAtkEncCount", enemyBattle.AtkEncourages,
                        "enemyIconID", enemy == null ? 0 : enemy.GuildIconID, "ourIconID", guild.GuildIconID, "enemyName", enemy == null ? "" : enemy.GuildName,
                        "ourName", guild.GuildName, "enemyDis", app.CurrentDistrict, "ourDis", app.CurrentDistrict,
                        "enemyGuardRemain", GuardsLeft(enemyBattle), "ourGuardRemain", GuardsLeft(battle), "enemyScore", enemyBattle.Scores.Values.Sum(),
                        "ourScore", battle.Scores.Values.Sum(), "mapInfoDataList", map, "attenderUUIDList", Attenders(guild)));
                case "getReportStageInfo":
                    return Ok("reportData", Report(app, guild, enemy));
                case "getLastReportDetailInfo":
                    return Ok("reportDetailData", GameSession.Obj("fightLogList", Rows(battle.FightLog)));
                case "getEncourageLogInfo":
                    return Ok("logData", Rows(battle.EncourageLog));
                case "doHPEncourage":
                case "doAtkEncourage":
                    bool isHP = eventName == "doHPEncourage";
                    int count = isHP ? battle.HPEncourages : battle.AtkEncourages;
                    if (count >= MaxEncourages || data["curEncCount"].ToString() != count.ToString())
                    {
                        return Error("no encouragement can be bought now");
                    }
                    battle.EncourageLog.Add(GameSession.Obj("name", hero.UserHeroName, "diamondCost", int.Parse(data["diamondCost"].ToString()), "isHP", isHP).ToJson());
                    app.Store.Write();
                    return isHP ? GameSession.Obj("isSuccess", true, "HPEncCount", ++battle.HPEncourages)
                        : GameSession.Obj("isSuccess", true, "AtkEncCount", ++battle.AtkEncourages);
                case "getPlayerDetailInfo":
                    return Ok("playerInfo", GameSession.Obj("opponent", Lineup(app, data["playerUUID"].ToString())));
                case "uploadMyCurrentInfo":
                    battle.Lineups[hero.HeroUUID] = GameSession.FightRow(hero).ToJson();
                    break;
                case "attackAGuard":
                    uuid = data["enemyUUID"].ToString();
                    if (stage != "Fighting" || !enlisted || battle.Attacks.Count(a => a == hero.HeroUUID) >= AttacksPerBattle)
                    {
                        return Error("you have no attack left in this battle");
                    }
                    if (enemy == null || BuildingOf(enemy.Battle, uuid) == 0 || enemy.Battle.Defeated.Contains(uuid))
                    {
                        return Error("this guard cannot be attacked");
                    }
                    battle.Attacks.Add(hero.HeroUUID);
                    app.Store.Write();
                    return Ok("playerInfo", GameSession.Obj("opponent", Lineup(app, uuid)));
                case "uploadAttackResult":
                    uuid = data["enemyUUID"].ToString();
                    if (stage != "Fighting" || enemy == null || BuildingOf(enemy.Battle, uuid) == 0)
                    {
                        return Error("this fight is not part of the battle");
                    }
                    bool won = data["result"].ToString() == "Win" && !enemy.Battle.Defeated.Contains(uuid);
                    int score = won ? BuildingScores[BuildingOf(enemy.Battle, uuid) - 1] : 0;
                    if (won)
                    {
                        enemy.Battle.Defeated.Add(uuid);
                        battle.Scores[hero.HeroUUID] = Score(battle, hero.HeroUUID) + score;
                    }
                    string guard = app.Store.FindHero(uuid).UserHeroName;
                    battle.FightLog.Add(LogRow(hero.UserHeroName, guard, true, won, score));
                    enemy.Battle.FightLog.Add(LogRow(guard, hero.UserHeroName, false, !won, score));
                    hero.SoulCoins += AttendSoulCoins;
                    break;
                case "refreshSoulCoinNum":
                    return GameSession.Obj("isSuccess", true, "curSoulCoinNum", hero.SoulCoins);
                case "battleStorePurchase":
                case "cosumeSoulCoin":
                    int cost = int.Parse(data[eventName == "cosumeSoulCoin" ? "value" : "price"].ToString());
                    if (cost > hero.SoulCoins)
                    {
                        return Error("not enough soul coins");
                    }
                    hero.SoulCoins -= cost;
                    break;
            }
            app.Store.Write();
            return GameSession.Obj("isSuccess", true);
        }

        /// <summary>
        /// The stage of the battle now, the battle's number (counted from the start kept in the store, which is the start of
        /// the UTC day the store first needed it) and the seconds left in the stage.
        /// </summary>
        private static string Stage(ServerApp app, out long cycle, out int remain)
        {
            if (app.Store.GuildBattleStart == 0)
            {
                app.Store.GuildBattleStart = new DateTimeOffset(DateTime.UtcNow.Date).ToUnixTimeSeconds();
                app.Store.Write();
            }
            var seconds = app.GuildBattleStageSeconds;
            long elapsed = Clock.Now() - app.Store.GuildBattleStart;
            cycle = elapsed / seconds.Sum();
            long into = elapsed % seconds.Sum();
            int stage = 0;
            for (; into >= seconds[stage]; stage++)
            {
                into -= seconds[stage];
            }
            remain = (int)(seconds[stage] - into);
            return Stages[stage];
        }

        /// <summary>
        /// Settles the battles the clock has moved past: once a battle's fighting is over (the report, or a later battle), its
        /// result moves the MMR of each guild that had an enemy (a won battle raises it by MMRDelta, a lost one lowers it);
        /// a new battle starts every guild's part afresh.
        /// </summary>
        public static void Settle(ServerApp app)
        {
            long cycle;
            int remain;
            string stage = Stage(app, out cycle, out remain);
            var over = app.Store.Guilds.Where(g => !g.Battle.Settled && (g.Battle.Cycle != cycle || stage == "WaitingNext")).ToList();
            var deltas = over.Select(g => Delta(g.Battle, Enemy(app, g))).ToList();
            for (int i = 0; i < over.Count; i++)
            {
                over[i].MMR += deltas[i];
                over[i].Battle.Settled = true;
            }
            foreach (var g in app.Store.Guilds.Where(g => g.Battle.Cycle != cycle))
            {
                g.Battle = new GuildBattleRecord { Cycle = cycle };
                g.Enlisted.Clear();
            }
            if (over.Count > 0)
            {
                app.Store.Write();
            }
        }

        /// <summary>The guilds by MMR, highest first (equal ones in the order they were founded).</summary>
        public static List<GuildRecord> ByMMR(Store store)
        {
            return store.Guilds.OrderByDescending(g => g.MMR).ToList();
        }

        /// <summary>The MMR a battle against that enemy moves: MMRDelta for a win, minus MMRDelta for a loss, 0 for a draw or no enemy.</summary>
        private static int Delta(GuildBattleRecord battle, GuildRecord enemy)
        {
            return enemy == null ? 0 : Math.Sign(battle.Scores.Values.Sum() - enemy.Battle.Scores.Values.Sum()) * MMRDelta;
        }

        /// <summary>The guilds that enlisted members are paired in the order they were founded: the first with the second, and so on.</summary>
        private static GuildRecord Enemy(ServerApp app, GuildRecord guild)
        {
            var enlisted = app.Store.Guilds.FindAll(g => g.Enlisted.Count > 0);
            int i = enlisted.IndexOf(guild);
            return i < 0 || (i ^ 1) >= enlisted.Count ? null : enlisted[i ^ 1];
        }

        private static JsonData PrepareData(ServerApp app, GuildRecord guild)
        {
            return GameSession.Obj("mapInfoDataList", Buildings(app, guild, 0), "attenderUUIDList", Attenders(guild));
        }

        /// <summary>The guild's five buildings (IDs 1-5, or 6-10 seen from the enemy) with their guards.</summary>
        private static JsonData Buildings(ServerApp app, GuildRecord guild, int offset)
        {
            var list = GameSession.EmptyArray();
            for (int id = 1; id <= 5; id++)
            {
                var guards = GameSession.EmptyArray();
                List<string> uuids;
                foreach (var uuid in guild.Battle.Guards.TryGetValue(id.ToString(), out uuids) ? uuids : new List<string>())
                {
                    var h = app.Store.FindHero(uuid);
                    guards.Add(GameSession.Obj("HeroUUID", uuid, "Name", h.UserHeroName, "Power", h.UserHeroPower, "HeroType", h.HeroType,
                        "UpgradeLevel", 0, "IsDefeated", guild.Battle.Defeated.Contains(uuid)));
                }
                list.Add(GameSession.Obj("buildType", id - 1, "buildID", id + offset, "guardDataList", guards));
            }
            return list;
        }

        private static JsonData Attenders(GuildRecord guild)
        {
            var list = GameSession.EmptyArray();
            guild.Enlisted.ForEach(uuid => list.Add(GameSession.Obj("UUID", uuid)));
            return list;
        }

        /// <summary>The building (1-5) the guard stands in, or 0.</summary>
        private static int BuildingOf(GuildBattleRecord battle, string uuid)
        {
            var pair = battle.Guards.FirstOrDefault(p => p.Value.Contains(uuid));
            return pair.Key == null ? 0 : int.Parse(pair.Key);
        }

        private static int GuardsLeft(GuildBattleRecord battle)
        {
            return battle.Guards.Values.Sum(l => l.Count(uuid => !battle.Defeated.Contains(uuid)));
        }

        private static int Score(GuildBattleRecord battle, string uuid)
        {
            int score;
            return battle.Scores.TryGetValue(uuid, out score) ? score : 0;
        }

        /// <summary>The battle's outcome: the scores, the member who scored most and the one who spent most on encouragement.</summary>
        private static JsonData Report(ServerApp app, GuildRecord guild, GuildRecord enemy)
        {
            var battle = guild.Battle;
            var enemyBattle = enemy == null ? new GuildBattleRecord() : enemy.Battle;
            int ours = battle.Scores.Values.Sum();
            int theirs = enemyBattle.Scores.Values.Sum();
            var best = battle.Scores.OrderByDescending(p => p.Value).FirstOrDefault();
            var spent = battle.EncourageLog.Select(t => JsonMapper.ToObject(t)).GroupBy(r => r["name"].ToString())
                .Select(g => new { Name = g.Key, Cost = g.Sum(r => (int)r["diamondCost"]) }).OrderByDescending(e => e.Cost).FirstOrDefault();
            return GameSession.Obj("enemyIconID", enemy == null ? 0 : enemy.GuildIconID, "ourIconID", guild.GuildIconID,
                "enemyName", enemy == null ? "" : enemy.GuildName, "ourName", guild.GuildName, "enemyDis", app.CurrentDistrict, "ourDis", app.CurrentDistrict,
                "enemyGuardRemain", GuardsLeft(enemyBattle), "ourGuardRemain", GuardsLeft(battle), "enemyScore", theirs, "ourScore", ours,
                "guildMMRDelta", ours == theirs ? 0 : MMRDelta, "bestName", best.Key == null ? "" : app.Store.FindHero(best.Key).UserHeroName,
                "bestScore", best.Value, "encName", spent == null ? "" : spent.Name, "encCost", spent == null ? 0 : spent.Cost,
                "result", ours > theirs ? "Success" : ours == theirs ? "Draw" : "Fail");
        }

        /// <summary>The hero as others fight it: the lineup it uploaded in this battle, or else as it is saved now.</summary>
        private static JsonData Lineup(ServerApp app, string uuid)
        {
            var guild = app.Store.GuildOf(uuid);
            string lineup;
            return guild != null && guild.Battle.Lineups.TryGetValue(uuid, out lineup) ? JsonMapper.ToObject(lineup) : GameSession.FightRow(app.Store.FindHero(uuid));
        }

        private static string LogRow(string ourName, string enemyName, bool isOurAttack, bool isOurSuccess, int score)
        {
            return GameSession.Obj("ourName", ourName, "enemyName", enemyName, "isOurAttack", isOurAttack, "isOurSuccess", isOurSuccess,
                "getScore", score, "fightTime", Clock.Now().ToString()).ToJson();
        }

        private static JsonData Rows(List<string> texts)
        {
            var rows = GameSession.EmptyArray();
            texts.ForEach(t => rows.Add(JsonMapper.ToObject(t)));
            return rows;
        }

        private static JsonData Ok(string field, JsonData value)
        {
            return GameSession.Obj("isSuccess", true, field, value);
        }

        private static JsonData Error(string error)
        {
            return GameSession.Obj("isSuccess", false, "error", error);
        }
    }
}

// Stand-in for the game server's leaderboards: the heroes the store holds, ordered by power, stage, invasion bonus score,
// pet lottery score, arena damage or diamonds bought or spent, and the guilds, by their members' power or their guild battle MMR.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Ranks
    {
        /// <summary>A leaderboard reply ("pvpRank" rows, "myRank"): every hero of the store by the board's value, best first.</summary>
        public static JsonData Board(Store store, HeroRecord me, string board)
        {
            var heroes = store.AllHeroes();
            heroes.Sort((a, b) => Value(b, board).CompareTo(Value(a, board)));
            var rows = GameSession.EmptyArray();
            int myRank = 0;
            for (int i = 0; i < heroes.Count; i++)
            {
                var h = heroes[i];
                if (h == me)
                {
                    myRank = i + 1;
                }
                rows.Add(GameSession.Obj("HeroUUID", h.HeroUUID, "Name", h.UserHeroName, "CurLevel", h.UserHeroLevel, "HeroType", h.HeroType,
                    "Power", h.UserHeroPower, "PvpRank", h.PvpRank, "CurMaxStage", MaxStage(h), "BonusScore", h.BonusScore, "CurrentRank", i + 1));
            }
            return GameSession.Obj("isSuccess", true, "pvpRank", rows, "myRank", myRank);
        }

        /// <summary>The pet lottery board ("pvpRank" rows with Score, "myRank"): the heroes that drew, best score first.</summary>
        public static JsonData PetBoard(Store store, HeroRecord me)
        {
            var heroes = store.AllHeroes().FindAll(h => h.PetActivityScore > 0);
            heroes.Sort((a, b) => b.PetActivityScore.CompareTo(a.PetActivityScore));
            var rows = GameSession.EmptyArray();
            for (int i = 0; i < heroes.Count; i++)
            {
                rows.Add(GameSession.Obj("HeroUUID", heroes[i].HeroUUID, "Name", heroes[i].UserHeroName, "Score", heroes[i].PetActivityScore, "CurrentRank", i + 1));
            }
            return GameSession.Obj("isSuccess", true, "pvpRank", rows, "myRank", heroes.IndexOf(me) + 1);
        }

        /// <summary>
        /// A top-up or spending board ("Rank" rows with PurchaseValue, the hero's "Value" and "myRank"): every hero by the
        /// diamonds bought in paid packs (top-up boards) or spent (logConsumeMoney), today or in all.
        /// </summary>
        public static JsonData ValueBoard(Store store, HeroRecord me, string board)
        {
            var heroes = store.AllHeroes();
            heroes.Sort((a, b) => Spent(b, board).CompareTo(Spent(a, board)));
            var rows = GameSession.EmptyArray();
            for (int i = 0; i < heroes.Count; i++)
            {
                rows.Add(GameSession.Obj("HeroUUID", heroes[i].HeroUUID, "Name", heroes[i].UserHeroName, "CurrentRank", i + 1, "PurchaseValue", Spent(heroes[i], board)));
            }
            return GameSession.Obj("isSuccess", true, "Rank", rows, "Value", me == null ? 0 : Spent(me, board), "myRank", heroes.IndexOf(me) + 1);
        }

        /// <summary>The PvP damage board ("pvpRank" rows with PvpDamage, "myRank"): every hero by the damage its arena attacks dealt, highest first.</summary>
        public static JsonData PvpDamageBoard(Store store, HeroRecord me)
        {
            var heroes = store.AllHeroes();
            heroes.Sort((a, b) => b.PvpDamage.CompareTo(a.PvpDamage));
            var rows = GameSession.EmptyArray();
            for (int i = 0; i < heroes.Count; i++)
            {
                rows.Add(GameSession.Obj("HeroUUID", heroes[i].HeroUUID, "Name", heroes[i].UserHeroName, "PvpDamage", heroes[i].PvpDamage, "PvpRank", i + 1));
            }
            return GameSession.Obj("isSuccess", true, "pvpRank", rows, "myRank", heroes.IndexOf(me) + 1);
        }

        /// <summary>
        /// A guild board: getGuildTotalPowerRank ("guildTotalPowerRank" rows, the guilds by their members' power summed) or
        /// getGuildBattleTotalRank ("guildBattleRank" rows, the guilds by the MMR their battles left them, GuildBattle.ByMMR);
        /// "myRank" is the row of the hero's guild, or a rank of 0.
        /// </summary>
        public static JsonData GuildBoard(Store store, HeroRecord me, string board)
        {
            bool power = board == "getGuildTotalPowerRank";
            var guilds = power ? new List<GuildRecord>(store.Guilds) : GuildBattle.ByMMR(store);
            if (power)
            {
                guilds.Sort((a, b) => GuildPower(store, b).CompareTo(GuildPower(store, a)));
            }
            var rows = GameSession.EmptyArray();
            var myRank = GameSession.Obj("Rank", 0);
            for (int i = 0; i < guilds.Count; i++)
            {
                var g = guilds[i];
                var row = power
                    ? GameSession.Obj("GuildName", g.GuildName, "GuildIcon", g.GuildIconID, "GuildLevel", g.GuildLevel, "GuildMember", g.Members.Count,
                        "Power", GuildPower(store, g), "Rank", i + 1)
                    : GameSession.Obj("GuildName", g.GuildName, "GuildIcon", g.GuildIconID, "GuildDistrict", 1, "GuildMMR", g.MMR, "Rank", i + 1);
                rows.Add(row);
                if (me != null && g.Members.Contains(me.HeroUUID))
                {
                    myRank = row;
                }
            }
            return GameSession.Obj("isSuccess", true, power ? "guildTotalPowerRank" : "guildBattleRank", rows, "myRank", myRank);
        }

        private static int GuildPower(Store store, GuildRecord guild)
        {
            int power = 0;
            foreach (var uuid in guild.Members)
            {
                var member = store.FindHero(uuid);
                power += member == null ? 0 : member.UserHeroPower;
            }
            return power;
        }

        private static int Spent(HeroRecord hero, string board)
        {
            if (board == "getTotalPurchaseRank" || board == "getOnePurchaseRank")
            {
                return Purchases.DiamondsBought(hero, board == "getOnePurchaseRank");
            }
            return Activities.DiamondsSpent(hero, board == "getOneCostRank");
        }

        private static int Value(HeroRecord hero, string board)
        {
            return board == "stage" ? MaxStage(hero) : board == "power" ? hero.UserHeroPower : hero.BonusScore;
        }

        /// <summary>The best stage the hero's client saved (heroCommonData.CurMaxStage); 0 when it saved none.</summary>
        public static int MaxStage(HeroRecord hero)
        {
            JsonData common;
            int stage;
            if (hero.Saved.TryGetValue("heroCommonData", out common) && common.ContainsKey("CurMaxStage") && int.TryParse(common["CurMaxStage"].ToString(), out stage))
            {
                return stage;
            }
            return 0;
        }
    }
}

// Stand-in for the game server's world boss: one boss a day for all heroes, whose HP the damage the heroes upload lowers,
// and the heroes' damage ranking, kept in the store.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class WorldBoss
    {
        private const long BossHP = 1000000;

        /// <summary>
        /// The reply to getWorldBossData, startWorldBossFight (refused once the boss has no HP left) and uploadWorldBossDamage
        /// (the hero's damage, up to the HP left, is kept): the boss's state and its ranking.
        /// </summary>
        public static JsonData Event(Store store, HeroRecord hero, string eventName, JsonData data)
        {
            if (hero == null)
            {
                return GameSession.Obj("isSuccess", false, "error", "not logged in");
            }
            var boss = Today(store);
            if (eventName == "startWorldBossFight" && HPRemain(boss) == 0)
            {
                return GameSession.Obj("isSuccess", false, "error", "the world boss is defeated today");
            }
            if (eventName == "uploadWorldBossDamage")
            {
                long damage = Math.Min(long.Parse(data["Damage"].ToString()), HPRemain(boss));
                boss.Damage[hero.HeroUUID] = Damage(boss, hero.HeroUUID) + damage;
                store.Write();
            }
            var heroes = new List<string>(boss.Damage.Keys);
            heroes.Sort((a, b) => boss.Damage[b].CompareTo(boss.Damage[a]));
            var rankList = GameSession.EmptyArray();
            for (int i = 0; i < heroes.Count; i++)
            {
                var h = store.FindHero(heroes[i]);
                var guild = store.GuildOf(heroes[i]);
                rankList.Add(GameSession.Obj("HeroUUID", h.HeroUUID, "Name", h.UserHeroName, "HeroType", h.HeroType, "CurLevel", h.UserHeroLevel,
                    "Power", h.UserHeroPower, "CardType", 0, "Privilege", 0, "GuildName", guild == null ? "" : guild.GuildName,
                    "Damage", boss.Damage[heroes[i]], "Rank", i + 1, "UpgradeLevel", 0));
            }
            return GameSession.Obj("isSuccess", true, "bossData", GameSession.Obj("BossID", boss.BossID, "HPRemain", HPRemain(boss), "TotalHP", BossHP,
                "MyTotalDamage", Damage(boss, hero.HeroUUID), "EncourageCount", 0), "rankList", rankList);
        }

        /// <summary>Today's boss; a new day (UTC) brings it back whole.</summary>
        private static WorldBossRecord Today(Store store)
        {
            string today = Clock.Today();
            if (store.WorldBoss.Day != today)
            {
                store.WorldBoss = new WorldBossRecord { Day = today };
            }
            return store.WorldBoss;
        }

        private static long Damage(WorldBossRecord boss, string heroUUID)
        {
            return boss.Damage.ContainsKey(heroUUID) ? boss.Damage[heroUUID] : 0;
        }

        private static long HPRemain(WorldBossRecord boss)
        {
            long dealt = 0;
            foreach (var damage in boss.Damage.Values)
            {
                dealt += damage;
            }
            return Math.Max(0, BossHP - dealt);
        }
    }
}

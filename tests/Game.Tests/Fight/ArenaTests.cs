using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Start;
using GameServer;
using LitJson;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J123: the arena of a hero at stage 12, with three other heroes in the server's store as its opponents.</summary>
    public class ArenaTests : IClassFixture<ArenaTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("arena", 12)
            {
                foreach (var name in new[] { "Foe1", "Foe2", "Foe3" })
                {
                    bool created;
                    Server.App.Store.AddHero(Server.App.Store.GetOrCreateAccount("0@" + name, out created), "Warrior", name);
                }
            }

            /// <summary>Enters with that many arena chances left and opens the arena from the castle.</summary>
            public PlayerProcess EnterArena(int chancesLeft)
            {
                var player = Enter("\"LeftPvpRushTime\":" + chancesLeft + ",\"PvpBuyTimes_Num\":1");
                player.Send("click MenuFixWindow/btn_castle");
                player.Show("CastleWindow");
                player.Send("click CastleWindow/btn_pvp");
                return player;
            }
        }

        private readonly Hero hero;

        public ArenaTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// btn_pvp lists the three opponents in PvpWindow (the rules in pvprulePopup); a challenge fights the opponent from
        /// FightWindow, and the server keeps the fight in the hero's record, which btn_record lists (PvpRecordPopup).
        /// </summary>
        [Fact]
        public void AChallengeFightsTheOpponentAndTheServerKeepsTheResult()
        {
            using (var player = hero.EnterArena(5))
            {
                var arena = player.ShowWith("PvpWindow", "label: Foe3");
                Assert.Contains("label: Foe1", arena);
                player.Send("click PvpWindow/btn_rule");
                player.Send("click pvprulePopup/btn_close");
                player.Send("click PvpWindow/playerInfoItem1/btn_challenge");
                player.ShowWith("FightWindow", "label: Get ready to fight Foe1");
                Assert.True(SpinWait.SpinUntil(() => hero.Record.PvpRecords.Count > 0, 60000));
                Assert.Contains("\"Name\":\"Foe1\"", hero.Record.PvpRecords.Last());
                player.Send("click MenuFixWindow/btn_castle");
                player.Show("CastleWindow");
                player.Send("click CastleWindow/btn_pvp");
                player.Show("PvpWindow");
                player.Send("click PvpWindow/btn_record");
                Assert.Contains("label: Foe1", player.Show("PvpRecordPopup"));
            }
        }

        /// <summary>With no arena chance left a challenge offers to buy one (NormalPurchasePopup) and asks the server for no fight.</summary>
        [Fact]
        public void WithNoChanceLeftAChallengeOffersToBuyOne()
        {
            using (var player = hero.EnterArena(0))
            {
                player.ShowWith("PvpWindow", "label: Foe3");
                int asked = StartSteps.Events(hero.Server, "startPvp").Count;
                player.Send("click PvpWindow/playerInfoItem2/btn_challenge");
                player.Show("NormalPurchasePopup");
                Assert.Equal(asked, StartSteps.Events(hero.Server, "startPvp").Count);
            }
        }
    }

    /// <summary>J123, J83: a won challenge, on a server of its own (the fight changes the ranks and records ArenaTests reads).</summary>
    public class ArenaWinTests : IClassFixture<ArenaTests.Hero>
    {
        private readonly ArenaTests.Hero hero;

        public ArenaWinTests(ArenaTests.Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// J123, J83: the level-10 hero (its skills unslotted, so it only strikes) challenges Foe1, a level-1 mage placed
        /// just above it whose saves open a fight with its three skills at once: 990 damage, more than the hero's 862 HP on
        /// the stage but less than its arena HP (1.5 times, PVPDefenceHPBonus), with which the fight starts. The hero wins
        /// and takes Foe1's place; the damage race then lists it with the damage it dealt, above Foe3, which never attacked.
        /// </summary>
        [Fact]
        public void AStrongerHeroWinsTakesThePlaceAboveAndLeadsTheDamageRace()
        {
            hero.Server.App.ActivityIds = new HashSet<int> { 22 };
            var foes = new[] { "Foe1", "Foe2", "Foe3" }.Select(name => hero.Server.App.Store.FindAccount("0@" + name).Heroes.Single()).ToList();
            hero.WaitForLastRun();
            hero.Common["CurLevel"] = 10;
            hero.Record.Saved["heroSkillData"] = Skills(false);
            foes[0].HeroType = "Mage";
            foes[0].Saved["heroSkillData"] = Skills(true);
            foes[0].Saved["heroTotalAttri"] = JsonMapper.ToObject("{\"Strength\":0,\"Agility\":0,\"Intelligence\":32,\"Stamina\":1,\"Spirit\":0,\"Luck\":0}");
            foes[0].PvpRank = 1;
            hero.Record.PvpRank = 2;
            foes[1].PvpRank = 3;
            foes[2].PvpRank = 4;
            using (var player = hero.EnterArena(5))
            {
                player.ShowWith("PvpWindow", "label: Foe3");
                player.Send("click PvpWindow/playerInfoItem1/btn_challenge");
                Assert.True(SpinWait.SpinUntil(() => foes[0].PvpRecords.Count > 0, 60000));
                Assert.Contains("\"IsWin\":true", hero.Record.PvpRecords.Last());
                Assert.Contains("\"IsWin\":false", foes[0].PvpRecords.Last());
                Assert.Equal(1, hero.Record.PvpRank);
                Assert.Equal(2, foes[0].PvpRank);
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_activity");
                var race = player.ShowWith("EDActivityPopup", "label: Foe3");
                Assert.True(int.Parse(Regex.Match(race, "label: arena\\s+label: Damage: (\\d+)").Groups[1].Value) > 0);
                Assert.True(race.IndexOf("label: arena") < race.IndexOf("label: Foe3"));
            }
        }

        /// <summary>A Mage's three skills at level 1, slotted or not.</summary>
        private static JsonData Skills(bool slotted)
        {
            var skills = new[] { 401, 402, 403 }.Select(id => "{\"ID\":" + id + ",\"CurrentLevel\":1,\"IsSelect\":" + (slotted ? "true" : "false") + "}");
            var slots = slotted ? "[{\"SlotID\":1,\"SkillID\":401},{\"SlotID\":2,\"SkillID\":402},{\"SlotID\":3,\"SkillID\":403}]" : "[]";
            return GameSession.Obj("SkillData", "[" + string.Join(",", skills) + "]", "SkillSlotData", slots);
        }
    }
}

using System.Linq;
using System.Threading;
using Game.Tests.Fight;
using Game.Tests.Helpers;
using GameServer;
using Xunit;

namespace Game.Tests.Guild
{
    /// <summary>
    /// The guild battle (J93-J98) of Wolfie, president of Wolves, against the guild Bears, whose one member guards its camp;
    /// both guilds enlisted their members, so the server pairs them.
    /// </summary>
    public class GuildBattleTests : IClassFixture<GuildBattleTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public readonly GuildRecord Wolves = new GuildRecord { GuildID = "1", GuildName = "Wolves", GuildIconID = 1, GuildLevel = 3 };
            public readonly GuildRecord Bears = new GuildRecord { GuildID = "2", GuildName = "Bears", GuildIconID = 2, GuildLevel = 3 };

            public Hero() : base("Wolfie", 30, 500)
            {
                bool created;
                var bear = Server.App.Store.AddHero(Server.App.Store.GetOrCreateAccount("0@bear", out created), "Warrior", "Bruin");
                Wolves.Members.Add(Record.HeroUUID);
                Wolves.Enlisted.Add(Record.HeroUUID);
                Wolves.Battle.FightLog.Add(GameSession.Obj("ourName", "Wolfie", "enemyName", "Bruin", "isOurAttack", false, "isOurSuccess", true,
                    "getScore", 0, "fightTime", Clock.Now()).ToJson());
                Bears.Members.Add(bear.HeroUUID);
                Bears.Enlisted.Add(bear.HeroUUID);
                Bears.Battle.Guards["1"] = new System.Collections.Generic.List<string> { bear.HeroUUID };
                Server.App.Store.Guilds.Add(Wolves);
                Server.App.Store.Guilds.Add(Bears);
            }

            /// <summary>Puts the battle at the start of that stage and opens the battle map from the castle's guild button.</summary>
            public PlayerProcess Map(string stage)
            {
                int index = System.Array.IndexOf(GuildBattle.Stages, stage);
                Server.App.Store.GuildBattleStart = Clock.Now() - Server.App.GuildBattleStageSeconds.Take(index).Sum();
                var player = Enter();
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_consorita");
                player.Send("click GuildMainWindow/btn_battle");
                player.Show("GuildBattleMainWindow");
                return player;
            }
        }

        private readonly Hero hero;

        public GuildBattleTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>J93: while the battle is prepared, the president's empty camp slot lists the enlisted members; one is placed as a guard ("addGuardToBuild") and retreated.</summary>
        [Fact]
        public void ThePresidentPlacesAGuardAndRetreatsIt()
        {
            using (var player = hero.Map("Preparing"))
            {
                player.Send("click GuildBattleMainWindow/CampO");
                player.ShowWith("GuildBattleBuildDetailPopup", "label: Place guards");
                player.Send("click GuildBattleBuildDetailPopup/guard1");
                player.ShowWith("GuildBattleChooseDefensePopup", "label: Wolfie");
                player.Send("click GuildBattleChooseDefensePopup/DefenseMemberColumn0/btn_defenseIn");
                player.ShowWith("GuildBattleBuildDetailPopup", "retreatBtn");
                Assert.Equal(new[] { hero.Record.HeroUUID }, hero.Wolves.Battle.Guards["1"]);
                player.Send("click GuildBattleBuildDetailPopup/guard1/retreatBtn");
                Assert.True(SpinWait.SpinUntil(() => !player.Show("GuildBattleBuildDetailPopup").Contains("retreatBtn"), 30000));
                Assert.Empty(hero.Wolves.Battle.Guards["1"]);
            }
        }

        /// <summary>J94: in the fight, the enemy camp's guard is attacked ("attackAGuard"): FightWindow runs the guild battle fight, its result reaches the server ("uploadAttackResult") and the attend rewards show: the server grants their 100 soul coins.</summary>
        [Fact]
        public void AnAttackOnAnEnemyGuardIsFoughtAndRecorded()
        {
            using (var player = hero.Map("Fighting"))
            {
                player.ShowWith("GuildBattleMainWindow", "label: Bears");
                player.Send("click GuildBattleMainWindow/CampE");
                player.ShowWith("GuildBattleBuildDetailPopup", "label: Bruin");
                player.Send("click GuildBattleBuildDetailPopup/guard1/attackBtn");
                player.ShowWith("FightWindow", "Get ready for the guild battle");
                var result = hero.Server.WaitForEvent("uploadAttackResult", 90);
                player.Show("CommonRewardPopup");
                Assert.Equal(hero.Bears.Members[0], result["enemyUUID"].ToString());
                Assert.Equal(new[] { hero.Record.HeroUUID }, hero.Wolves.Battle.Attacks);
                Assert.Contains("\"enemyName\":\"Wolfie\"", hero.Bears.Battle.FightLog.Single());
                Assert.Equal(100, hero.Record.SoulCoins);
            }
        }

        /// <summary>J95: the map's SettingBtn shows the hero's own lineup (GuildBattleDefenseDetailPopup), whose UploadBtn uploads it ("uploadMyCurrentInfo").</summary>
        [Fact]
        public void AnEnlistedMemberUploadsItsLineup()
        {
            using (var player = hero.Map("Preparing"))
            {
                player.Send("click GuildBattleMainWindow/SettingBtn");
                player.ShowWith("GuildBattleDefenseDetailPopup", "label: Wolfie's lineup");
                player.Send("click GuildBattleDefenseDetailPopup/UploadBtn");
                player.ShowWith("ShortPopUpWindow", "Your lineup is uploaded.");
                Assert.True(hero.Wolves.Battle.Lineups.ContainsKey(hero.Record.HeroUUID));
            }
        }

        /// <summary>J96: the map's EncourageBtn opens GuildBattleEncouragePopup; an HP encouragement bought for diamonds ("doHPEncourage") is counted and logged.</summary>
        [Fact]
        public void AMemberBuysAnEncouragement()
        {
            using (var player = hero.Map("Preparing"))
            {
                player.Send("click GuildBattleMainWindow/EncourageBtn");
                player.ShowWith("GuildBattleEncouragePopup", "label: Times: 0/20");
                player.Send("click GuildBattleEncouragePopup/HPEnc_btn");
                player.ShowWith("NormalMessagePopup", "Spend the diamonds to encourage the guild?");
                player.Send("click NormalMessagePopup/btn_yes");
                player.ShowWith("GuildBattleEncouragePopup", "label: Times: 1/20");
                Assert.Equal(1, hero.Wolves.Battle.HPEncourages);
            }
        }

        /// <summary>
        /// J97: after the fight the map shows the battle's report ("getReportStageInfo"); its LastReportBtn asks for the fight
        /// log ("getLastReportDetailInfo") and GuildBattleReportPopup lists it.
        /// </summary>
        [Fact]
        public void TheReportListsTheBattlesFights()
        {
            using (var player = hero.Map("WaitingNext"))
            {
                player.ShowWith("GuildBattleMainWindow", "label: Bears");
                player.Send("click GuildBattleMainWindow/LastReportBtn");
                var report = player.ShowWith("GuildBattleReportPopup", "label: Bruin");
                Assert.Contains("label: District 1", report);
            }
        }

        /// <summary>J98: the map's LootBtn opens GuildBattleLootPopup on its result rewards; its tabs show the score and the rank rewards, and the guild's MMR and rank.</summary>
        [Fact]
        public void TheLootTabsShowTheRewards()
        {
            using (var player = hero.Map("Enlisting"))
            {
                player.Send("click GuildBattleMainWindow/LootBtn");
                player.ShowWith("GuildBattleLootPopup", "label: Soul coins x300");
                player.Send("click GuildBattleLootPopup/tag2state");
                player.ShowWith("GuildBattleLootPopup", "label: Reach 600 points");
                player.Send("click GuildBattleLootPopup/tag3state");
                var rank = player.ShowWith("GuildBattleLootPopup", "label: 2-3");
                Assert.Contains("label: Guild score: " + hero.Wolves.MMR, rank);
                Assert.Contains("label: Guild rank: " + (GuildBattle.ByMMR(hero.Server.App.Store).IndexOf(hero.Wolves) + 1), rank);
            }
        }
    }
}

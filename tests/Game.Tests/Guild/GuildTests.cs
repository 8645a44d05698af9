using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Guild
{
    /// <summary>The guild and the world boss (J88-J103) of heroes at stage 30 (the guild opens at 20, the world boss at 30).</summary>
    public class GuildTests : IClassFixture<GuildTests.Heroes>
    {
        public sealed class Heroes : System.IDisposable
        {
            public readonly ServerHost Server = new ServerHost();

            public Heroes()
            {
                foreach (var user in new[] { "gu1", "gu2", "gu3", "gu4" })
                {
                    StartSteps.NewHeroOnServer(Server, user, "Hero" + user);
                    var hero = Server.App.Store.FindAccount("0@" + user).Heroes.Single();
                    hero.Saved["gameStatisticData"] = GameServer.GameSession.Obj("GameStatisticData", "{\"MaxStage\":30}");
                    hero.Saved["heroCommonData"]["CurMaxStage"] = 30;
                    hero.Saved["heroCommonData"]["Diamond"] = user == "gu3" ? 10 : 2000;
                    hero.Saved["heroCommonData"]["Gold"] = 50000.0;
                }
                // gu4 is the founder of a level-3 guild of its own, with fifteen more members.
                var founder = Server.App.Store.FindAccount("0@gu4").Heroes.Single();
                var guild = new GameServer.GuildRecord { GuildID = "99", GuildName = "Owls", GuildIconID = 2, GuildLevel = 3, TermsOfEntry = "ReceiveAll", Description = "" };
                guild.Members.Add(founder.HeroUUID);
                bool created;
                var others = Server.App.Store.GetOrCreateAccount("0@owls", out created);
                for (int i = 1; i <= 15; i++)
                {
                    var owl = Server.App.Store.AddHero(others, "Mage", "Owl" + i);
                    owl.Saved["heroCommonData"] = GameServer.GameSession.Obj("CurMaxStage", 30);
                    guild.Members.Add(owl.HeroUUID);
                }
                Server.App.Store.Guilds.Add(guild);
            }

            public void Dispose()
            {
                Server.Dispose();
            }
        }

        private readonly ServerHost server;

        public GuildTests(Heroes heroes)
        {
            server = heroes.Server;
        }

        private static PlayerProcess Guild(ServerHost server, string user)
        {
            var player = new PlayerProcess(server.Url, user);
            StartSteps.EnterWithFirstHero(player);
            player.Send("click MenuFixWindow/btn_castle");
            player.Send("click CastleWindow/btn_consorita");
            return player;
        }

        /// <summary>
        /// J88, J89: the castle's btn_consorita opens GuildCreateJoinWindow; on its create page a badge is chosen and the
        /// guild founded for diamonds, which opens GuildMainWindow; a second hero finds it in the list, searches it and joins it.
        /// </summary>
        [Fact]
        public void AHeroFoundsAGuildWithABadgeAndAnotherJoinsIt()
        {
            using (var player = Guild(server, "gu1"))
            {
                player.Show("GuildCreateJoinWindow");
                player.Send("click GuildCreateJoinWindow/btn_create");
                player.Send("click GuildCreateJoinWindow/btn_chooseBadge");
                player.Show("ChooseGuildBadgePopup");
                player.Send("click ChooseGuildBadgePopup/ChooseGuildIconButton");
                player.ShowWithout("ChooseGuildBadgePopup");
                player.Send("type GuildCreateJoinWindow/inputName Lions");
                player.Send("click GuildCreateJoinWindow/btn_createGuild");
                player.ShowWith("NormalMessagePopup", "Found this guild for diamonds?");
                player.Send("click NormalMessagePopup/btn_yes");
                player.ShowWith("GuildMainWindow", "label: Lions");
            }
            Assert.Contains(server.App.Store.Guilds, g => g.GuildName == "Lions" && g.GuildIconID == 1);
            using (var player = Guild(server, "gu2"))
            {
                player.ShowWith("GuildCreateJoinWindow", "label: Lions");
                player.Send("type GuildCreateJoinWindow/SearchGuild Lions");
                player.Send("click GuildCreateJoinWindow/btn_search");
                var until = System.DateTime.UtcNow.AddSeconds(30);
                while (player.Show("GuildCreateJoinWindow").Contains("label: Owls"))
                {
                    Assert.True(System.DateTime.UtcNow < until, "the search still lists Owls");
                }
                player.Send("click GuildCreateJoinWindow/GuildInfoShowBar/btn_join");
                var main = player.ShowWith("GuildMainWindow", "Herogu2");
                Assert.Contains("Herogu1", main);
            }
        }

        /// <summary>J88: founding a guild with an empty name, or without the diamonds it costs, is refused with the code's message.</summary>
        [Fact]
        public void AGuildWithoutANameOrDiamondsIsRefused()
        {
            using (var player = Guild(server, "gu3"))
            {
                player.Show("GuildCreateJoinWindow");
                int asked = StartSteps.Events(server, "createGuild").Count;
                player.Send("click GuildCreateJoinWindow/btn_create");
                player.Send("click GuildCreateJoinWindow/btn_createGuild");
                player.ShowWith("ShortPopUpWindow", "Enter a guild name.");
                player.Send("type GuildCreateJoinWindow/inputName Poor");
                player.Send("click GuildCreateJoinWindow/btn_createGuild");
                player.ShowWith("ShortPopUpWindow", "Not enough diamonds.");
                Assert.Equal(asked, StartSteps.Events(server, "createGuild").Count);
            }
        }
    
        /// <summary>
        /// J90, J103: in the guild's main window btn_donate opens GuildDonateWindow, whose gold tier is given once a day (the
        /// guild gains its experience, the log names the hero); a second donation is refused by the server. btn_worldBoss
        /// opens WorldBossWindow with the boss and its HP; the world store (StoreWindow's World page) is refreshed for diamonds.
        /// </summary>
        [Fact]
        public void AMemberDonatesOnceADayAndOpensTheWorldBoss()
        {
            using (var player = Guild(server, "gu4"))
            {
                player.ShowWith("GuildMainWindow", "label: Owls");
                player.Send("click GuildMainWindow/btn_donate");
                player.ShowWith("GuildDonateWindow", "Donations left today: 1");
                player.Send("click GuildDonateWindow/btn_donate1");
                player.ShowWith("GuildDonateWindow", "label: Herogu4 donated gold.");
                Assert.Equal(10, server.App.Store.Guilds.Single(g => g.GuildName == "Owls").GuildEXP);
                player.Send("click GuildDonateWindow/btn_donate2");
                player.ShowWith("ShortPopUpWindow", "no donation left today");
                player.Send("click GuildDonateWindow/btn_back");
                player.Send("click GuildMainWindow/btn_worldBoss");
                player.ShowWith("WorldBossWindow", "label: 1000000/1000000");
                player.Send("click WorldBossWindow/btn_close");
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_store");
                player.Send("click StoreWindow/btn_World");
                player.Send("click StoreWindow/page_World/btn_refresh");
                player.ShowWith("ShortPopUpWindow", "The store is refreshed.");
            }
        }
    
        /// <summary>
        /// J100: a guild boss bar of GuildMainWindow starts the guild boss fight (FightWindow); when its 30 s are over the
        /// damage reaches the server and GuildBossAttendRewardPopup shows it.
        /// </summary>
        [Fact]
        public void AMemberFightsTheGuildBossAndSeesTheAttendReward()
        {
            using (var player = Guild(server, "gu4"))
            {
                player.ShowWith("GuildMainWindow", "label: Owls");
                player.Send("click GuildMainWindow/GuildBossBar/btn_challenge");
                player.ShowWith("NormalMessagePopup", "Start the guild boss fight");
                player.Send("click NormalMessagePopup/btn_yes");
                player.Show("FightWindow");
                player.ShowWith("GuildBossAttendRewardPopup", "btn_quit", 90);
                long damage = long.Parse(server.WaitForEvent("uploadGuildBossDamage")["Damage"].ToString());
                Assert.True(damage > 0);
                Assert.Equal(damage, server.App.Store.Guilds.Single(g => g.GuildName == "Owls").BossDamage["1"]);
            }
        }
    
        /// <summary>
        /// J91, J92: GuildMainWindow's btn_battle asks for the battle (getGuildBattleBasicData) and opens the battle map in its
        /// enlisting stage; its EnlistBtn opens GuildBattleEnlistPopup, where a sixteenth pick is refused and the fifteen
        /// are enlisted on the server ("uploadEnlistInfo"), after which the map waits for the battle.
        /// </summary>
        [Fact]
        public void ThePresidentEnlistsFifteenMembersOnTheBattleMap()
        {
            using (var player = Guild(server, "gu4"))
            {
                player.Send("click GuildMainWindow/btn_battle");
                player.ShowWith("GuildBattleMainWindow", "EnlistBtn");
                player.Send("click GuildBattleMainWindow/EnlistBtn");
                player.ShowWith("GuildBattleEnlistPopup", "Chosen: 0/15");
                for (int i = 0; i < 16; i++)
                {
                    player.Send("click GuildBattleEnlistPopup/EnlistMemberColumn" + i + "/btn_choose");
                }
                Assert.Contains("btn_choose", player.ShowWith("GuildBattleEnlistPopup", "Chosen: 15/15"));
                player.Send("click GuildBattleEnlistPopup/enlistBtn");
                player.ShowWithout("GuildBattleEnlistPopup");
                Assert.Equal(15, server.App.Store.Guilds.Single(g => g.GuildName == "Owls").Enlisted.Count);
            }
        }
    
        /// <summary>
        /// J99: the battle map's btn_shop opens StoreWindow on its Battle page with the hero's 60 soul coins; an item is
        /// bought for 50 ("battleStorePurchase"), which leaves 10 and too few for another, so the code's message shows; each
        /// refresh charges the price the page shows, which its own counter raises (20, then 50 diamonds).
        /// </summary>
        [Fact]
        public void TheBattleStoreSellsForSoulCoinsAndChargesTheRefreshPriceItShows()
        {
            var hero = server.App.Store.FindAccount("0@gu4").Heroes.Single();
            hero.SoulCoins = 60;
            using (var player = Guild(server, "gu4"))
            {
                player.Send("click GuildMainWindow/btn_battle");
                player.Send("click GuildBattleMainWindow/btn_shop");
                player.ShowWith("StoreWindow", "[StoreWindow]\n  label: 60\n");
                player.Send("click StoreWindow/page_Battle/BattleStoreItem/btn_buy");
                player.Show("CommonRewardPopup");
                player.ShowWith("StoreWindow", "[StoreWindow]\n  label: 10\n");
                Assert.Equal(10, hero.SoulCoins);
                player.Send("click StoreWindow/page_Battle/BattleStoreItem/btn_buy");
                player.ShowWith("ShortPopUpWindow", "Not enough soul coins.");
                int spent = StartSteps.Events(server, "logConsumeMoney").Count;
                player.Send("click StoreWindow/page_Battle/btn_refresh");
                player.Send("click StoreWindow/page_Battle/btn_refresh");
                var until = System.DateTime.UtcNow.AddSeconds(30);
                while (StartSteps.Events(server, "logConsumeMoney").Count < spent + 2)
                {
                    Assert.True(System.DateTime.UtcNow < until, "two refreshes were not charged");
                    System.Threading.Thread.Sleep(100);
                }
                Assert.Equal(new[] { 20, 50 }, StartSteps.Events(server, "logConsumeMoney").Skip(spent).Select(e => (int)e["count"]));
            }
        }
    }
}

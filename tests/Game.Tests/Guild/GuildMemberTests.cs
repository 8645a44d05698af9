using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using GameServer;
using LitJson;
using Xunit;

namespace Game.Tests.Guild
{
    /// <summary>The guild tasks, genius gifts and the world boss fight (J101-J103) of two heroes at stage 30 in one guild.</summary>
    public class GuildMemberTests : IClassFixture<GuildMemberTests.Heroes>
    {
        public sealed class Heroes : System.IDisposable
        {
            public readonly ServerHost Server = new ServerHost();
            public readonly HeroRecord Giver;
            public readonly HeroRecord Asker;

            public Heroes()
            {
                foreach (var user in new[] { "gm1", "gm2" })
                {
                    StartSteps.NewHeroOnServer(Server, user, "Hero" + user);
                    var hero = Server.App.Store.FindAccount("0@" + user).Heroes.Single();
                    hero.Saved["gameStatisticData"] = GameSession.Obj("GameStatisticData", "{\"MaxStage\":30}");
                    hero.Saved["heroCommonData"]["CurMaxStage"] = 30;
                    hero.Saved["heroCommonData"]["Diamond"] = 2000;
                    hero.DailyResetDay = System.DateTime.UtcNow.ToString("yyyy-MM-dd");
                }
                Giver = Server.App.Store.FindAccount("0@gm1").Heroes.Single();
                Asker = Server.App.Store.FindAccount("0@gm2").Heroes.Single();
                var guild = new GuildRecord { GuildID = "7", GuildName = "Wolves", GuildIconID = 1, TermsOfEntry = "ReceiveAll", Description = "" };
                guild.Members.Add(Giver.HeroUUID);
                guild.Members.Add(Asker.HeroUUID);
                Server.App.Store.Guilds.Add(guild);
                // The giver has killed the 100 monsters of its first task, and holds 3 fragments of genius 1, which the asker has.
                Giver.Saved["guildTaskCommonData"] = GameSession.Obj("GuildCommonData", "{\"monsterKillNum\":100}");
                Giver.Saved["guildTaskListData"] = GameSession.Obj("CurrentData", "[{\"ID\":1},{\"ID\":2},{\"ID\":3}]", "FinishData", "[]");
                var frags = JsonMapper.ToObject(Giver.Saved["heroGeniusData"]["GeniusFragData"].ToString());
                for (int i = 0; i < frags.Count; i++)
                {
                    frags[i]["CurNum"] = (int)frags[i]["GeniusID"] == 1 ? 3 : 0;
                }
                Giver.Saved["heroGeniusData"]["GeniusFragData"] = frags.ToJson();
                Asker.Saved["heroGeniusData"]["GeniusData"] = "[{\"ID\":1,\"CurLevel\":1,\"IsUnlocked\":true,\"IsEquiped\":false}]";
            }

            public void Dispose()
            {
                Server.Dispose();
            }
        }

        private readonly Heroes heroes;

        public GuildMemberTests(Heroes heroes)
        {
            this.heroes = heroes;
        }

        private PlayerProcess Guild()
        {
            var player = new PlayerProcess(heroes.Server.Url, "gm1");
            StartSteps.EnterWithFirstHero(player);
            player.Send("click MenuFixWindow/btn_castle");
            player.Send("click CastleWindow/btn_consorita");
            return player;
        }

        /// <summary>
        /// J101: GuildMainWindow shows the three guild tasks; a completed one is finished for its reward, the diamond refresh
        /// draws three new ones (the next refresh costs more), and the auto refresh pays until all three are three-star.
        /// </summary>
        [Fact]
        public void AMemberFinishesAndRefreshesItsGuildTasks()
        {
            using (var player = Guild())
            {
                // Monsters the hero kills in the other tests' fights count too: the hunt may be past 100.
                Assert.Contains("label: Monster hunt Lv1 ", player.ShowWith("GuildMainWindow", "btn_finish"));
                player.Send("click GuildMainWindow/task1/btn_finish");
                player.Show("CommonRewardPopup");
                player.ShowWith("GuildMainWindow", "label: 20");
                player.Send("click GuildMainWindow/btn_refreshTask");
                player.ShowWith("GuildMainWindow", "label: 50");
                player.Send("click GuildMainWindow/btn_autoRefresh");
                var tasks = player.ShowWith("GuildMainWindow", " Lv3 ");
                Assert.Equal(3, tasks.Split('\n').Count(line => line.Contains(" Lv3 ") && line.Contains("/")));
                player.Send("click GuildMainWindow/btn_autoRefresh");
                player.ShowWith("ShortPopUpWindow", "All guild tasks are already three-star.");
            }
        }

        /// <summary>J102: the other member's request for fragments of its genius shows in GuildMainWindow; btn_send gives one.</summary>
        [Fact]
        public void AMemberGivesAGeniusFragmentToAnother()
        {
            using (var player = Guild())
            {
                player.ShowWith("GuildMainWindow", "label: Herogm2");
                player.Send("click GuildMainWindow/GeniusRequestItem/btn_send");
                player.ShowWith("GuildMainWindow", "label: 1/5");
                Assert.Equal(1, heroes.Server.App.Store.Guilds.Single().GiftsReceived[heroes.Asker.HeroUUID]);
            }
        }

        /// <summary>
        /// J103: the castle's btn_worldBoss opens WorldBossWindow; btn_challenge starts the fight (FightWindow); when its
        /// 30 s are over the damage reaches the server, which lowers the boss's HP and ranks the hero.
        /// </summary>
        [Fact]
        public void AHeroFightsTheWorldBossAndLowersItsHP()
        {
            using (var player = new PlayerProcess(heroes.Server.Url, "gm1"))
            {
                StartSteps.EnterWithFirstHero(player);
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_worldBoss");
                player.ShowWith("WorldBossWindow", "label: 1000000/1000000");
                player.Send("click WorldBossWindow/btn_challenge");
                player.Show("FightWindow");
                long damage = long.Parse(heroes.Server.WaitForEvent("uploadWorldBossDamage", 90)["Damage"].ToString());
                Assert.True(damage > 0);
                player.Show("CommonRewardPopup");
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_worldBoss");
                var boss = player.ShowWith("WorldBossWindow", "label: " + (1000000 - damage) + "/1000000");
                Assert.Contains("Herogm1", boss);
            }
        }
    }
}

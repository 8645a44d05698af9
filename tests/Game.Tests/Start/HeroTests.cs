using System.Linq;
using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Start
{
    public class HeroTests
    {
        /// <summary>
        /// J13: on a device without the hero's local data, selecting it asks the server for all its data ("selectHero" with
        /// NeedAllData), which the reply carries, and the game enters the main scene with it.
        /// </summary>
        [Fact]
        public void SelectingOnANewDeviceLoadsTheHeroFromTheServer()
        {
            using (var server = new ServerHost())
            {
                StartSteps.NewHeroOnServer(server, "kim", "Kim");
                var hero = server.App.Store.FindAccount("0@kim").Heroes.Single();
                using (var player = new PlayerProcess(server.Url, "kim"))
                {
                    var listing = StartSteps.EnterWithFirstHero(player);
                    Assert.DoesNotContain("[LoadingPopup]", player.ShowWithout("LoadingPopup"));
                    var select = server.WaitForEvent("selectHero");
                    Assert.Equal(hero.HeroUUID, select["HeroUUID"].ToString());
                    Assert.True((bool)select["NeedAllData"]);
                    Assert.DoesNotContain("[SelectHeroWindow]", listing);
                    Assert.Empty(StartSteps.Events(server, "cheatSuspection"));
                }
            }
        }

        /// <summary>J14: a new user's CreateHeroWindow sends "createHero"; the server keeps the hero and the game loads the main scene with the fixed menu.</summary>
        [Fact]
        public void CreatingAHeroKeepsItOnTheServerAndLoadsTheGame()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "lee"))
            {
                StartSteps.CreateHero(player, "Lee");
                Assert.Contains("buttons: btn_fight, btn_castle, btn_bag, btn_pet, btn_skill, btn_upgrade", player.Show("MenuFixWindow"));
                var hero = server.App.Store.FindAccount("0@lee").Heroes.Single();
                Assert.Equal("Lee", hero.UserHeroName);
                Assert.Equal("Mage", hero.HeroType);
                var create = server.WaitForEvent("createHero");
                Assert.Equal(server.App.Store.FindAccount("0@lee").UserId, create["userId"].ToString());
                StartSteps.WaitForProgress(server, "8");
                StartSteps.WaitForProgress(server, "6");
                StartSteps.WaitForProgress(server, "7");
                Assert.Equal(hero.HeroUUID, server.WaitForEvent("heroCommonData")["HeroUUID"].ToString());
            }
        }

        /// <summary>
        /// J15: the next run on the same device lists the created hero; its start button loads the main scene from the local
        /// data (StageShell.Initialize to 1, then StageShell.Start) and opens FightWindow on the first stage beside the fixed menu,
        /// and AnnouncementPopup.
        /// </summary>
        [Fact]
        public void TheNextRunListsTheHeroAndEntersTheFightWindow()
        {
            using (var server = new ServerHost())
            {
                var device = StartSteps.NewHeroOnServer(server, "mia", "Mia");
                using (var player = new PlayerProcess(server.Url, "mia", device))
                {
                    StartSteps.LoginPanel(player);
                    player.Send("click LoginWindow/btn_quickLogin");
                    var select = player.Show("SelectHeroWindow");
                    Assert.Contains("label: Mia", select);
                    Assert.Contains("label: Lv1 Mage", select);
                    player.Send("click SelectHeroWindow/startButton");
                    var fight = player.Show("FightWindow");
                    Assert.Contains("label: Forest 1", fight);
                    Assert.Contains("[MenuFixWindow]", fight);
                    // The welcome guide (no steps) ended when FightWindow opened, so the server's announcement shows.
                    Assert.Contains("label: This server is a local stand-in.", player.Show("AnnouncementPopup"));
                    Assert.DoesNotContain("[LoadingPopup]", player.ShowWithout("LoadingPopup"));
                    Assert.False((bool)server.WaitForEvent("selectHero")["NeedAllData"]);
                }
            }
        }
    }
}

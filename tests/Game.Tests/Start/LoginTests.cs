using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Start
{
    public class LoginTests
    {
        /// <summary>J11: btn_quickLogin sends "login" for the channel account; an account with a hero gets SelectHeroWindow listing it.</summary>
        [Fact]
        public void QuickLoginListsTheAccountsHeroes()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "erin"))
            {
                bool created;
                server.App.Store.AddHero(server.App.Store.GetOrCreateAccount("0@erin", out created), "Knight", "Erin");
                StartSteps.LoginPanel(player);
                player.Send("click LoginWindow/btn_quickLogin");
                var listing = player.Show("SelectHeroWindow");
                Assert.Contains("label: Erin", listing);
                Assert.Contains("label: Lv1 Knight", listing);
                Assert.DoesNotContain("[LoginWindow]", listing);
                var login = server.WaitForEvent("login");
                Assert.Equal("0@erin", login["userName"].ToString());
                Assert.Equal(35, (int)login["versionCode"]);
                Assert.Equal("QuickSDk", login["loginType"].ToString());
            }
        }

        /// <summary>Error path: an account with no hero (a new user) is sent to CreateHeroWindow.</summary>
        [Fact]
        public void AnEmptyHeroListLeadsToCreation()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "fay"))
            {
                StartSteps.LoginPanel(player);
                player.Send("click LoginWindow/btn_quickLogin");
                var listing = player.Show("CreateHeroWindow");
                Assert.Contains("btn_create", listing);
                Assert.DoesNotContain("[SelectHeroWindow]", listing);
                Assert.Empty(server.App.Store.FindAccount("0@fay").Heroes);
            }
        }

        /// <summary>Error code 0: a client older than the server's version gets WarnMessagePopup; confirm opens the update URL and the game goes on.</summary>
        [Fact]
        public void AnOldClientIsSentToTheUpdateUrl()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "gus"))
            {
                server.App.MinVersionCode = 36;
                server.App.UpdateUrl = "http://127.0.0.1/download/latest";
                StartSteps.LoginPanel(player);
                player.Send("click LoginWindow/btn_quickLogin");
                Assert.Contains("label: A new version of the game is available. Tap OK to get it.", player.Show("WarnMessagePopup"));
                player.Send("click WarnMessagePopup/btn_confirm");
                player.WaitFor("open url: http://127.0.0.1/download/latest");
                Assert.False(player.WaitForExit(1));
            }
        }

        /// <summary>Error code -1: a client whose app signature the server does not accept is told so, and confirm quits.</summary>
        [Fact]
        public void AClientFailingTheServerCheckQuits()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "hal"))
            {
                server.App.AppSign = "release-signature";
                StartSteps.LoginPanel(player);
                player.Send("click LoginWindow/btn_quickLogin");
                Assert.Contains("label: This game client failed the server check. The game will close.", player.Show("WarnMessagePopup"));
                player.Send("click WarnMessagePopup/btn_confirm");
                Assert.True(player.WaitForExit());
            }
        }

        /// <summary>Error code 1: an account with cheat reports is told so, and confirm quits.</summary>
        [Fact]
        public void AnAccountWithCheatReportsQuits()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "ike"))
            {
                bool created;
                server.App.Store.GetOrCreateAccount("0@ike", out created).CheatReports.Add("SpeedCheating");
                StartSteps.LoginPanel(player);
                player.Send("click LoginWindow/btn_quickLogin");
                Assert.Contains("label: Cheating was detected on this account. The game will close.", player.Show("WarnMessagePopup"));
                player.Send("click WarnMessagePopup/btn_confirm");
                Assert.True(player.WaitForExit());
            }
        }
    }
}

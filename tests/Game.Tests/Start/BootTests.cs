using System.Text.RegularExpressions;
using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Start
{
    public class BootTests
    {
        /// <summary>J2: GameEntry starts GameManager.Init, which logs the game-start progress step (1) for this device before the bundle update.</summary>
        [Fact]
        public void BootLogsTheGameStartForThisDevice()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "boot"))
            {
                StartSteps.WaitForProgress(server, "1");
                var start = StartSteps.HttpRequests(server, "log/log-game-progress")[0];
                Assert.Equal("1", start["step"]);
                Assert.Matches(new Regex("^[0-9a-f]{32}$"), start["deviceId"]);
            }
        }

        /// <summary>J3: the update check finds no newer bundles; UpdateConfigWindow hands over (progress step 2) and is gone.</summary>
        [Fact]
        public void TheUpdateWindowHandsOverWhenNothingIsNewer()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "update"))
            {
                var listing = player.Show("LoginWindow");
                Assert.DoesNotContain("[UpdateConfigWindow]", listing);
                StartSteps.WaitForProgress(server, "2");
                Assert.Equal(new[] { "1", "2" }, StartSteps.ProgressSteps(server).GetRange(0, 2));
            }
        }

        /// <summary>J4: with the game data made, the login window opens with UniData's version name and the SDK sign-in starts (step 3).</summary>
        [Fact]
        public void TheDataInitOpensTheLoginWindowWithTheVersion()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "init"))
            {
                Assert.Contains("label: Ver1.1", player.Show("LoginWindow"));
                StartSteps.LoginPanel(player);
                StartSteps.WaitForProgress(server, "3");
            }
        }
    }
}

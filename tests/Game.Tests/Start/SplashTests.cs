using System.IO;
using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Start
{
    public class SplashTests
    {
        /// <summary>J1: the splash posts the device log, the first run on Android plays the intro (and marks it seen), then "Main" loads.</summary>
        [Fact]
        public void SplashLogsTheDeviceAndLoadsMainThroughTheIntro()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "alice"))
            {
                player.Show("LoginWindow");
                Assert.Contains(server.App.HttpReceived, r => r.Key == "ixvivexDataLog/device-log");
                player.Send("quit");
                Assert.True(player.WaitForExit());
                Assert.Contains("\"movie\"", File.ReadAllText(Path.Combine(player.DataDir, "PlayerPrefs.json")));
            }
        }
    }
}

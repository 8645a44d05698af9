/*
 * Runs one device directory through three player runs in order against the class's shared server,
 * so each run starts from the prefs the previous one left behind. The first, clean run must report
 * nothing. Once the file is edited, the second run must report the change. The third run's login
 * must be refused.
 */
using System.IO;
using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using LitJson;
using Xunit;

namespace Game.Tests.Rest
{
    public class AntiCheatTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public AntiCheatTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>
        /// J163: a run on the device with its own prefs reports nothing; after the hero's saved statistics are edited in
        /// PlayerPrefs.json, the next run's ObscuredPrefs check fails, CheatDeteManager reports "AlterationCheating"
        /// (cheatSuspection), and the server then refuses the account.
        /// </summary>
        [Fact]
        public void AnAlteredPrefsValueIsReportedAndACleanOneIsNot()
        {
            var device = StartSteps.NewHeroOnServer(server, "ac1", "Ac");
            using (var player = new PlayerProcess(server.Url, "ac1", device))
            {
                StartSteps.EnterWithFirstHero(player);
            }
            Assert.Empty(StartSteps.Events(server, "cheatSuspection"));

            var file = Path.Combine(device, "PlayerPrefs.json");
            var prefs = JsonMapper.ToObject(File.ReadAllText(file));
            // Single throws unless exactly one prefs key ends with "_GameStatisticsData", so the
            // device must hold one hero's saved statistics.
            var key = prefs.Keys.Single(k => k.EndsWith("_GameStatisticsData"));
            // The edit swaps the exact text "MaxStage":1, for "MaxStage":90, inside the stored
            // string; other text in the value is left as it was.
            prefs[key]["string"] = prefs[key]["string"].ToString().Replace("\"MaxStage\":1,", "\"MaxStage\":90,");
            File.WriteAllText(file, prefs.ToJson());
            using (var player = new PlayerProcess(server.Url, "ac1", device))
            {
                StartSteps.LoginPanel(player);
                player.Send("click LoginWindow/btn_quickLogin");
                player.Send("click SelectHeroWindow/startButton");
                // The report is awaited on the server, since the check runs once the hero enters.
                Assert.Equal("AlterationCheating", server.WaitForEvent("cheatSuspection")["suspection"].ToString());
            }
            using (var player = new PlayerProcess(server.Url, "ac1", device))
            {
                StartSteps.LoginPanel(player);
                player.Send("click LoginWindow/btn_quickLogin");
                player.ShowWith("WarnMessagePopup", "Cheating was detected on this account. The game will close.");
            }
        }
    }
}

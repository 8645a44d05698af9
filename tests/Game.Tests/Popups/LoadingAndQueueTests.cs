using System.IO;
using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Popups
{
    public class LoadingAndQueueTests
    {
        /// <summary>
        /// J12 and J25: with players ahead in the server's login queue, the start button opens WaitingPopup with the district and
        /// the place; btn_quit hides it while the queue goes on. The start button asked "getWaitingStatus" for a selection, not a creation. At the player's turn the hero is selected and LoadingPopup
        /// shows the first hint (first login, counted in PlayerPrefs) until the load it shows reaches its end and closes it.
        /// </summary>
        [Fact]
        public void TheQueuePopupHidesAndTheLoadingPopupFollowsAtTheTurn()
        {
            using (var server = new ServerHost())
            {
                // A first run makes the hero the second run selects.
                using (var first = new PlayerProcess(server.Url, "gina"))
                {
                    first.Show("LoginWindow");
                    first.Send("click LoginWindow/btn_quickLogin");
                    first.Show("CreateHeroWindow");
                    first.Send("type CreateHeroWindow/input_name Gina");
                    first.Send("click CreateHeroWindow/btn_create");
                    server.WaitForEvent("heroCommonData");
                    first.Send("quit");
                    Assert.True(first.WaitForExit());
                }
                server.App.QueueAhead = 3;
                server.App.HeldReply = "selectHero";
                using (var player = new PlayerProcess(server.Url, "gina"))
                {
                    player.Show("LoginWindow");
                    player.Send("click LoginWindow/btn_quickLogin");
                    player.Show("SelectHeroWindow");
                    player.Send("click SelectHeroWindow/startButton");
                    var queue = player.Show("WaitingPopup");
                    Assert.Contains("label: Local", queue);
                    Assert.Contains("label: 3", queue);
                    player.Send("click WaitingPopup/btn_quit");
                    Assert.DoesNotContain("[WaitingPopup]", player.Show("SelectHeroWindow"));

                    var loading = player.Show("LoadingPopup");
                    Assert.DoesNotContain("[WaitingPopup]", loading);
                    Assert.Contains("label: Tip: your hero fights on its own; tap a skill to use it.", loading);
                    server.WaitForEvent("selectHero");
                    Assert.False((bool)server.WaitForEvent("getWaitingStatus")["IsCreate"]);
                    Assert.Single(server.App.Store.ReceivedSnapshot(), e => e.Key == "selectHero");
                    server.App.HeldReply = null;
                    Assert.DoesNotContain("[LoadingPopup]", player.Show("FightWindow"));

                    player.Send("quit");
                    Assert.True(player.WaitForExit());
                    var prefs = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(player.DataDir, "PlayerPrefs.json")));
                    Assert.Equal(1, (int)prefs["loginCount"]["int"]);
                }
            }
        }
    }
}

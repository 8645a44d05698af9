using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Activities
{
    public class ActivityTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public ActivityTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>
        /// J71 and J73: castle btn_activity opens EDActivityPopup with a button per running activity the server serves and the
        /// first one's page; on the login page a new hero has reached the one-day step only: its btn_get claims it (the server
        /// records it, the row then shows it claimed), the unreached steps offer btn_go and no claim.
        /// </summary>
        [Fact]
        public void TheHubShowsTheLoginStepsAndAReachedStepIsClaimedOnce()
        {
            using (var player = new PlayerProcess(server.Url, "act1"))
            {
                StartSteps.CreateHero(player, "Act1");
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_activity");
                var hub = player.ShowWith("EDActivityPopup", "label: Log in on 7 days");
                Assert.Contains("buttons: btn_close, btnTotalLogin, btn_help, btn_get, btn_go, btn_go", hub);
                player.Send("click EDActivityPopup/SingleActivityItem0/btn_get");
                hub = player.ShowWith("EDActivityPopup", "label: Claimed");
                Assert.DoesNotContain("btn_get", hub);
                Assert.Equal(new[] { "1:1" }, server.App.Store.FindAccount("0@act1").Heroes.Single().ActivityReceived);
            }
        }
    }
}

using System.Linq;
using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Start
{
    public class SignInTests
    {
        /// <summary>J5: the QuickSDK stand-in signs in the --user account; the server verifies its token and the game logs the SDK success (step 4).</summary>
        [Fact]
        public void TheChannelSignsInTheUserAndTheServerVerifiesIt()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "alice"))
            {
                StartSteps.LoginPanel(player);
                var verify = StartSteps.HttpRequests(server, "verify/verify-quicksdk-account").Single();
                Assert.Equal("alice", verify["uid"]);
                Assert.Equal("standin:alice", verify["token"]);
                StartSteps.WaitForProgress(server, "4");
            }
        }

        /// <summary>
        /// J7: after the sign-in the district list is asked for the channel account, the current district is shown and its game
        /// and chat sockets open (J10: IsBinding is never set, so no binding request goes out instead).
        /// </summary>
        [Fact]
        public void TheDistrictListShowsTheCurrentDistrictAndConnects()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "bob"))
            {
                var listing = StartSteps.LoginPanel(player);
                Assert.Contains("label: Server 1  Local", listing);
                Assert.Equal("0@bob", StartSteps.HttpRequests(server, "district/get-district-list").Single()["userName"]);
                Assert.Equal(new[] { 1 }, server.App.GameConnections);
                Assert.Equal(1, server.App.ChatConnections);
                Assert.Empty(StartSteps.HttpRequests(server, "user/binding"));
            }
        }

        /// <summary>J8: btn_district lists the districts; picking another makes it current, reconnects to it, and the login goes there.</summary>
        [Fact]
        public void PickingAnotherDistrictReconnectsAndLogsInThere()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "carol"))
            {
                server.App.DistrictNames.Add("Second");
                StartSteps.LoginPanel(player);
                player.Send("click LoginWindow/btn_district");
                var page = player.Show("LoginWindow");
                Assert.Contains("label: Server 2  Second", page);
                Assert.Contains("district_2", page);
                player.Send("click LoginWindow/district_2");
                while (server.App.GameConnections.Count < 2)
                {
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Equal(new[] { 1, 2 }, server.App.GameConnections);
                var listing = player.Show("LoginWindow");
                Assert.Contains("label: Server 2  Second", listing);
                Assert.DoesNotContain("district_1", listing);
                player.Send("click LoginWindow/btn_quickLogin");
                Assert.Equal(2, (int)server.WaitForEvent("login")["districtId"]);
            }
        }

        /// <summary>J9: the login window fetches the server bulletin and shows its two texts.</summary>
        [Fact]
        public void TheLoginWindowShowsTheServerBulletin()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "dora"))
            {
                server.App.BulletinTitle = "Maintenance";
                server.App.BulletinText = "The arena closes at noon.";
                StartSteps.LoginPanel(player);
                var listing = player.ShowWith("LoginWindow", "label: Maintenance");
                Assert.Contains("label: Maintenance", listing);
                Assert.Contains("label: The arena closes at noon.", listing);
                Assert.Single(StartSteps.HttpRequests(server, "bulletin/get-server-bulletin"));
            }
        }
    }
}

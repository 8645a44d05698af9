using System.Linq;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Channels
{
    public class ChannelTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public ChannelTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>
        /// J130-J132, J134-J141, J143, J145: with --sdk the channel's Java side signs the user in through the bridge's own message,
        /// the server verifies what it issued, and the game account is the bridge's name for it; a new hero reaches
        /// MenuFixWindow (QuickSDK keeps its createRole) and its login record
        /// reaches the server. A purchase from EDPurchasePopup gets the channel's order id and goes to the SDK's pay, which answers failed: nothing is bought
        /// (QuickSDK's order path is the purchase tests'). The SDK's logout goes back to LoginWindow where the bridge has one;
        /// the back key opens the quit popup (LinYou's through its ExitGameMenu), whose yes quits, or (Sanxiang, BrateZo) the
        /// SDK's exit answers ExitGameSuccess and quits.
        /// </summary>
        [Theory]
        [InlineData("QuickSDK", "0@", null, true, true)]
        [InlineData("MiSDK", "mi", "getMiOrderID", false, true)]
        [InlineData("IxviVex", "-1@", "getIxviVexOrderID", false, true)]
        [InlineData("FanSDK", "", "getFanSDKOrderID", false, true)]
        [InlineData("LinYou", "-3@", "getLinYouOrderID", true, true)]
        [InlineData("YueWen", "212@", "getYueWenOrderID", true, true)]
        [InlineData("Samsung", "353@", "getSamsungOrderID", false, true)]
        [InlineData("Sanxiang", "-4@", "getSanxiangOrderID", true, false)]
        [InlineData("BrateZo", "", "getBratezoOrderID", true, false)]
        [InlineData("Ewan", "-5@", "getEwanOrderID", true, true)]
        public void TheChannelSignsInEntersPaysLogsOutAndExits(string sdk, string account, string orderEvent, bool logsOut, bool quitPopup)
        {
            // A Mi account id is a number.
            var user = sdk == "MiSDK" ? "417" : "u" + sdk.ToLowerInvariant();
            using (var player = new PlayerProcess(server.Url, user, sdk: sdk))
            {
                StartSteps.CreateHero(player, "H" + sdk);
                Assert.Contains("[MenuFixWindow]", player.Show("MenuFixWindow"));
                Assert.Single(server.App.Store.FindAccount(account + user).Heroes);
                if (sdk == "QuickSDK")
                {
                    Assert.Matches(@"quicksdk: createRole\(\d+, HQuickSDK, 1\)", player.Output);
                }
                Assert.True(SpinWait.SpinUntil(() => StartSteps.Events(server, "ixviVexLogLoginOff").Any(e => (string)e["accountid"] == account + user), 10000));
                if (orderEvent != null)
                {
                    player.Send("click MenuFixWindow/btn_castle");
                    player.Send("click CastleWindow/btn_purchase");
                    player.Send("click EDPurchasePopup/PurchaseItem1/btn_purchase");
                    Assert.Equal(account + user, (string)server.WaitForEvent(orderEvent)["userID"]);
                    player.ShowWithout("WaitingObj");
                    Assert.Empty(StartSteps.Events(server, "buy"));
                }
                if (logsOut)
                {
                    player.Send("sdk logout");
                    Assert.Contains("[LoginWindow]", player.ShowWithout("MenuFixWindow"));
                }
                player.Send("key Escape");
                if (quitPopup)
                {
                    player.ShowWith("NormalMessagePopup", "label: Quit the game?");
                    player.Send("click NormalMessagePopup/btn_yes");
                }
                Assert.True(player.WaitForExit());
            }
        }

        /// <summary>J136: a sign-in whose verify the server refuses stays at LoginWindow with the code's own message, whose confirm quits.</summary>
        [Fact]
        public void ARefusedSignInStaysAtLoginWindowWithTheWarning()
        {
            using (var refusing = new ServerHost())
            {
                refusing.App.RefuseSignIn = true;
                using var player = new PlayerProcess(refusing.Url, "mallory", sdk: "LinYou");
                var listing = player.ShowWith("WarnMessagePopup", "label: Your account could not be verified. The game will close.");
                Assert.Contains("[LoginWindow]", listing);
                Assert.DoesNotContain("btn_quickLogin", listing);
                Assert.Empty(refusing.App.GameConnections);
                player.Send("click WarnMessagePopup/btn_confirm");
                Assert.True(player.WaitForExit());
            }
        }
    }
}

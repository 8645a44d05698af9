using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Popups
{
    public class WaitingObjTests
    {
        /// <summary>J26: while the login reply is pending the spinner (WaitingObj) is open under UIRoot; the reply takes it away.</summary>
        [Fact]
        public void TheSpinnerStaysUntilTheLoginReply()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "fred"))
            {
                while (player.Show("LoginWindow").Contains("[WaitingObj]"))
                {
                }
                server.App.HeldReply = "login";
                player.Send("click LoginWindow/btn_quickLogin");
                server.WaitForEvent("login");
                Assert.DoesNotContain("[CreateHeroWindow]", player.Show("WaitingObj"));
                server.App.HeldReply = null;
                Assert.DoesNotContain("[WaitingObj]", player.Show("CreateHeroWindow"));
            }
        }
    }
}

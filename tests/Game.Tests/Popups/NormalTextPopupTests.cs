using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Popups
{
    public class NormalTextPopupTests
    {
        /// <summary>
        /// J24: a reply whose signature fails the check opens NormalTextPopup (ServerManager → MessageHelper.ShowNormalText) with
        /// its title and content, btn_go and no btn_close (BlockGame); btn_go runs the given action, which quits.
        /// </summary>
        [Fact]
        public void ABadlySignedReplyShowsTheTextPopupWhoseGoButtonQuits()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "hank"))
            {
                server.App.BadSignature = true;
                player.Show("LoginWindow");
                player.Send("click LoginWindow/btn_quickLogin");
                player.Show("CreateHeroWindow");
                player.Send("type CreateHeroWindow/input_name Hank");
                player.Send("click CreateHeroWindow/btn_create");
                var listing = player.Show("NormalTextPopup");
                var popup = listing.Substring(listing.IndexOf("[NormalTextPopup]"));
                Assert.Contains("label: Data error", popup);
                Assert.Contains("label: A server reply failed its check. The game will close.", popup);
                Assert.Contains("btn_go", popup);
                Assert.DoesNotContain("btn_close", popup);
                Assert.DoesNotContain("[LoadingPopup]", listing);
                player.Send("click NormalTextPopup/btn_go");
                Assert.True(player.WaitForExit());
            }
        }
    }
}

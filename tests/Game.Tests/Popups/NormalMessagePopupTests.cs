using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Popups
{
    public class NormalMessagePopupTests
    {
        /// <summary>
        /// J20: Android's back key (PopupManager) asks in NormalMessagePopup whether to quit; btn_no only closes it,
        /// btn_yes runs the given action, which quits.
        /// </summary>
        [Fact]
        public void TheBackKeyAsksToQuitAndOnlyYesQuits()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "ivan"))
            {
                player.Show("LoginWindow");
                player.Send("key Escape");
                Assert.Contains("label: Quit the game?", player.Show("NormalMessagePopup"));
                player.Send("click NormalMessagePopup/btn_no");
                Assert.DoesNotContain("[NormalMessagePopup]", player.Show("LoginWindow"));
                Assert.False(player.WaitForExit(1));

                player.Send("key Escape");
                player.Show("NormalMessagePopup");
                player.Send("click NormalMessagePopup/btn_yes");
                Assert.True(player.WaitForExit());
            }
        }
    }
}

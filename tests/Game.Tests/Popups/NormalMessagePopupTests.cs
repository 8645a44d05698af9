using Game.Tests.Helpers;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Popups
{
    public class NormalMessagePopupTests
    {
        /// <summary>
        /// J20: in the game, Android's back key (PopupManager) asks in NormalMessagePopup whether to quit; btn_no only closes it,
        /// btn_yes runs the given action, which quits.
        /// </summary>
        [Fact]
        public void TheBackKeyAsksToQuitAndOnlyYesQuits()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "ivan"))
            {
                StartSteps.CreateHero(player, "Ivan");
                player.Send("key Escape");
                Assert.Contains("label: Quit the game?", player.Show("NormalMessagePopup"));
                player.Send("click NormalMessagePopup/btn_no");
                Assert.Contains("[MenuFixWindow]", player.ShowWithout("NormalMessagePopup"));
                Assert.False(player.WaitForExit(1));

                player.Send("key Escape");
                player.Show("NormalMessagePopup");
                player.Send("click NormalMessagePopup/btn_yes");
                Assert.True(player.WaitForExit());
            }
        }
    }
}

/*
 * Checks that a locked account's login reply opens a warning with the server's text, and that its
 * confirm button ends the player process.
 */
using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Popups
{
    public class WarnMessagePopupTests
    {
        /// <summary>J21: a locked account's login reply opens WarnMessagePopup with the server's text; btn_confirm runs its action, which quits.</summary>
        [Fact]
        public void ConfirmOnTheLockedAccountWarningQuitsTheGame()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "dave"))
            {
                bool created;
                // The lock is set before the login click, so the very first login reply already
                // carries the refusal.
                server.App.Store.GetOrCreateAccount("0@dave", out created).Locked = true;
                player.Show("LoginWindow");
                player.Send("click LoginWindow/btn_quickLogin");
                var listing = player.Show("WarnMessagePopup");
                Assert.Contains("account locked", listing);
                Assert.Contains("btn_confirm", listing);
                player.Send("click WarnMessagePopup/btn_confirm");
                // WaitForExit returning true shows that the confirm action quit the game rather
                // than only closing the popup.
                Assert.True(player.WaitForExit());
            }
        }
    }
}

/*
 * Checks that a hero name already held by another account makes the server's error appear as a
 * short toast that closes itself. The test seeds the taken name on the server, tries it from a
 * fresh player, then polls the screen to time how long the toast stays open.
 */
using System.Diagnostics;
using System.Threading;
using Game.Tests.Helpers;
using Xunit;

namespace Game.Tests.Popups
{
    public class ShortMessagePopupTests
    {
        /// <summary>J22: creating a hero under a taken name shows the server's error in ShortPopUpWindow, which closes itself after about a second.</summary>
        [Fact]
        public void ATakenHeroNameShowsAShortToast()
        {
            using (var server = new ServerHost())
            {
                bool created;
                // The name belongs to another account, carol, so erin's create request with the
                // same name collides with it.
                server.App.Store.AddHero(server.App.Store.GetOrCreateAccount("carol", out created), "Warrior", "Taken");
                using (var player = new PlayerProcess(server.Url, "erin"))
                {
                    player.Show("LoginWindow");
                    player.Send("click LoginWindow/btn_quickLogin");
                    player.Show("CreateHeroWindow");
                    player.Send("type CreateHeroWindow/input_name Taken");
                    player.Send("click CreateHeroWindow/btn_create");
                    var listing = player.ShowWith("ShortPopUpWindow", "name taken");
                    // Timing starts only once the toast is seen; the bounds of 0.3 and 5 seconds
                    // bracket its roughly one-second close.
                    var shown = Stopwatch.StartNew();
                    Assert.Contains("name taken", listing);
                    while (player.Show("CreateHeroWindow").Contains("[ShortPopUpWindow]"))
                    {
                        Assert.True(shown.Elapsed.TotalSeconds < 5, "the toast stays open");
                        Thread.Sleep(100);
                    }
                    Assert.True(shown.Elapsed.TotalSeconds > 0.3, "the toast closed at once");
                }
            }
        }
    }
}

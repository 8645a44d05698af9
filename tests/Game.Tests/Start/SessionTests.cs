using System.IO;
using System.Linq;
using System.Threading;
using Game.Tests.Helpers;
using LitJson;
using Xunit;

namespace Game.Tests.Start
{
    public class SessionTests
    {
        /// <summary>
        /// J16: the server's "logout" message (its answer to "newLogout", which only the SDK logout callbacks send) reloads the
        /// game in play: LoginWindow again with the logged-out toast and the fixed menu closed, and a new quick login lists the
        /// hero at selection.
        /// </summary>
        [Fact]
        public void TheLogoutAnswerReloadsTheGameToTheLoginWindow()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "ned"))
            {
                StartSteps.CreateHero(player, "Ned");
                player.Show("MenuFixWindow");
                server.App.Push("logout", GameServer.GameSession.Obj("isSuccess", true));
                var listing = player.ShowWith("LoginWindow", "You have logged out.");
                Assert.Contains("btn_quickLogin", listing);
                Assert.DoesNotContain("[MenuFixWindow]", listing);
                player.Send("click LoginWindow/btn_quickLogin");
                Assert.Contains("label: Ned", player.Show("SelectHeroWindow"));
            }
        }

        /// <summary>J17: going to the background saves the hero's data and tells the server ("switchOut"); quitting saves without it.</summary>
        [Fact]
        public void PausingSavesAndTellsTheServerTheHeroLeft()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "ola"))
            {
                StartSteps.CreateHero(player, "Ola");
                var hero = server.App.Store.FindAccount("0@ola").Heroes.Single();
                player.Send("pause");
                var switchOut = server.WaitForEvent("switchOut");
                Assert.Equal(hero.HeroUUID, switchOut["HeroUUID"].ToString());
                Assert.Equal(1, (int)switchOut["DistrictId"]);
                // The prefs are written as the app goes to the background, beside the event.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(player.DataDir, "PlayerPrefs.json"))
                    && StartSteps.SavedPrefs(player).ContainsKey(hero.HeroUUID + "_CommonSaveData"), 10000));
                player.Send("resume");
                player.Send("quit");
                Assert.True(player.WaitForExit());
                Assert.Single(StartSteps.Events(server, "switchOut"));
                Assert.Empty(StartSteps.Events(server, "reConnect"));
            }
        }

        /// <summary>J18: after the server drops the socket, coming back to the app reconnects, rebinds the hero ("reConnect") and refreshes it.</summary>
        [Fact]
        public void ADroppedSocketReconnectsOnResumeAndRefreshes()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "pia"))
            {
                StartSteps.CreateHero(player, "Pia");
                var hero = server.App.Store.FindAccount("0@pia").Heroes.Single();
                server.App.DropGameSockets();
                while (server.App.OpenGameSockets > 0)
                {
                    Thread.Sleep(50);
                }
                Thread.Sleep(200);
                player.Send("pause");
                player.Send("resume");
                var rebind = server.WaitForEvent("reConnect");
                Assert.Equal(hero.HeroUUID, rebind["myUUID"].ToString());
                var refresh = server.WaitForEvent("refresh");
                Assert.Equal(hero.HeroUUID, refresh["myUUID"].ToString());
                Assert.Equal(2, server.App.GameConnections.Count);
            }
        }

        /// <summary>J19: the server's heartBeat is answered with a pong.</summary>
        [Fact]
        public void TheClientAnswersTheHeartBeat()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "quin"))
            {
                server.App.HeartBeatSeconds = 1;
                StartSteps.LoginPanel(player);
                Assert.Equal("pong", server.WaitForEvent("heartBeat")["type"].ToString());
            }
        }

        /// <summary>J19: the server's kick ("suspend", "loginElsewhere") opens WarnMessagePopup with its text; confirm quits.</summary>
        [Theory]
        [InlineData("suspend", "This game client failed the server check. The game will close.")]
        [InlineData("loginElsewhere", "Your account has signed in on another device. The game will close.")]
        public void AKickFromTheServerWarnsAndQuits(string eventName, string text)
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "rae"))
            {
                StartSteps.LoginPanel(player);
                server.App.Push(eventName, new JsonData(true));
                Assert.Contains("label: " + text, player.Show("WarnMessagePopup"));
                player.Send("click WarnMessagePopup/btn_confirm");
                Assert.True(player.WaitForExit());
            }
        }

        /// <summary>J19: the account's hero entering the game from a second session kicks the first: its WarnMessagePopup.</summary>
        [Fact]
        public void EnteringFromASecondSessionKicksTheFirst()
        {
            using (var server = new ServerHost())
            using (var first = new PlayerProcess(server.Url, "tia"))
            using (var second = new PlayerProcess(server.Url, "tia"))
            {
                StartSteps.CreateHero(first, "Tia");
                StartSteps.EnterWithFirstHero(second);
                Assert.Contains("label: Your account has signed in on another device. The game will close.", first.Show("WarnMessagePopup"));
                Assert.DoesNotContain("[WarnMessagePopup]", second.Show("FightWindow"));
            }
        }

        /// <summary>
        /// Bad signature in the game: a signed heartBeat whose sign fails the check is not answered; the check opens
        /// NormalTextPopup (J24, MessageHelper.ShowNormalText) with its title and content, btn_go and no btn_close, and btn_go quits.
        /// </summary>
        [Fact]
        public void ABadlySignedMessageInTheGameIsDropped()
        {
            using (var server = new ServerHost())
            using (var player = new PlayerProcess(server.Url, "sam"))
            {
                server.App.HeartBeatSeconds = 1;
                StartSteps.CreateHero(player, "Sam");
                server.WaitForEvent("heartBeat");
                server.App.BadSignature = true;
                var listing = player.Show("NormalTextPopup");
                var popup = listing.Substring(listing.IndexOf("[NormalTextPopup]"));
                Assert.Contains("label: Data error", popup);
                Assert.Contains("label: A server reply failed its check. The game will close.", popup);
                Assert.Contains("btn_go", popup);
                Assert.DoesNotContain("btn_close", popup);
                int pongs = StartSteps.Events(server, "heartBeat").Count;
                Thread.Sleep(2500);
                Assert.Equal(pongs, StartSteps.Events(server, "heartBeat").Count);
                player.Send("click NormalTextPopup/btn_go");
                Assert.True(player.WaitForExit());
            }
        }
    }
}

using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Social
{
    public class FriendsTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public FriendsTests(ServerHost server)
        {
            this.server = server;
        }

        private GameServer.HeroRecord Hero(string user, string name)
        {
            bool created;
            return server.App.Store.AddHero(server.App.Store.GetOrCreateAccount("0@" + user, out created), "Mage", name);
        }

        /// <summary>
        /// J104, J105, J107: castle btn_friend opens FriendsWindow on the friend list (its friend from the server's store), a row
        /// the friend's profile;
        /// btn_delete, a row's btn_select and btn_sureDelete remove the friend on both sides of the store.
        /// </summary>
        [Fact]
        public void TheFriendListShowsAFriendAndDeletesIt()
        {
            StartSteps.NewHeroOnServer(server, "fr1", "Ann");
            var ann = server.App.Store.FindAccount("0@fr1").Heroes.Single();
            var ben = Hero("fr2", "Ben");
            ann.Friends.Add(ben.HeroUUID);
            ben.Friends.Add(ann.HeroUUID);
            using (var player = new PlayerProcess(server.Url, "fr1"))
            {
                StartSteps.EnterWithFirstHero(player);
                player.Send("click MenuFixWindow/btn_castle");
                player.Show("CastleWindow");
                player.Send("click CastleWindow/btn_friend");
                var window = player.ShowWith("FriendsWindow", "label: Ben");
                Assert.Contains("label: 1/", window);
                // J107: a friend's row opens the profile (getPlayerInfo): name, level, stage; no request to a friend.
                player.Send("click FriendsWindow/FriendInfoItem0");
                var profile = player.ShowWith("CommonHeroInfoPopup", "label: Ben").Split("[CommonHeroInfoPopup]")[1];
                Assert.Contains("label: Lv.1", profile);
                Assert.DoesNotContain("btn_apply", profile);
                player.Send("click CommonHeroInfoPopup/btn_close");
                player.ShowWithout("CommonHeroInfoPopup");
                player.Send("click FriendsWindow/btn_delete");
                player.Send("click FriendsWindow/FriendInfoItem0/btn_select");
                player.Send("click FriendsWindow/btn_sureDelete");
                server.WaitForEvent("deleteFriend");
                Assert.DoesNotContain("label: Ben", player.ShowWith("FriendsWindow", "label: 0/"));
                Assert.Empty(ann.Friends);
                Assert.Empty(ben.Friends);
            }
        }
    }
}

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
        /// J104, J105, J107, J108: castle btn_friend opens FriendsWindow on the friend list (its friend from the server's store), a row
        /// the friend's profile, the gift tab the invite rewards;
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
                // J108: the gift tab lists the Facebook invite rewards (local data) with their progress.
                player.Send("click FriendsWindow/btn_gift");
                Assert.Contains("label: 0/1", player.ShowWith("FriendsWindow", "label: Invite 1 friend"));
                player.Send("click FriendsWindow/btn_list");
                player.ShowWith("FriendsWindow", "label: Ben");
                player.Send("click FriendsWindow/btn_delete");
                player.Send("click FriendsWindow/FriendInfoItem0/btn_select");
                player.Send("click FriendsWindow/btn_sureDelete");
                server.WaitForEvent("deleteFriend");
                Assert.DoesNotContain("label: Ben", player.ShowWith("FriendsWindow", "label: 0/"));
                Assert.Empty(ann.Friends);
                Assert.Empty(ben.Friends);
            }
        }

        private static void Until(System.Func<bool> done)
        {
            var until = System.DateTime.UtcNow.AddSeconds(40);
            while (!done())
            {
                Assert.True(System.DateTime.UtcNow < until, "the server's store did not change");
                System.Threading.Thread.Sleep(50);
            }
        }

        private static void Say(PlayerProcess player, string line)
        {
            player.Send("type FightWindow/input_chat " + line);
            player.Send("click FightWindow/btn_send");
        }

        /// <summary>
        /// J106, J109: a chat line's sender opens the profile (btn_apply, btn_black); a request each way makes the two friends
        /// in the server's store; black-listing the sender hides that sender's lines, old and new, from the one who did, and
        /// the black list (BlackListPopup) takes him off again.
        /// </summary>
        [Fact]
        public void FromAChatLineTwoPlayersBecomeFriendsAndABlackListedSenderIsHidden()
        {
            using (var ann = new PlayerProcess(server.Url, "ch3"))
            using (var ben = new PlayerProcess(server.Url, "ch4"))
            {
                StartSteps.CreateHero(ann, "Cara");
                StartSteps.CreateHero(ben, "Dan");
                foreach (var player in new[] { ann, ben })
                {
                    player.Send("click MenuFixWindow/btn_fight");
                    player.Show("FightWindow");
                    player.Send("click FightWindow/btn_ChatRoom");
                    player.ShowWith("FightWindow", "label: World");
                }
                Say(ben, "Hi Cara");
                ann.ShowWith("FightWindow", "label: Dan: Hi Cara");
                ann.Send("click FightWindow/RedPackColumn0/SenderName");
                Assert.Contains("btn_apply, btn_black", ann.ShowWith("CommonHeroInfoPopup", "label: Dan"));
                ann.Send("click CommonHeroInfoPopup/btn_apply");
                var cara = server.App.Store.FindAccount("0@ch3").Heroes.Single();
                var dan = server.App.Store.FindAccount("0@ch4").Heroes.Single();
                Until(() => dan.FriendRequests.Contains(cara.HeroUUID));
                Say(ann, "Hello Dan");
                ben.ShowWith("FightWindow", "label: Cara: Hello Dan");
                ben.Send("click FightWindow/RedPackColumn1/SenderName");
                ben.ShowWith("CommonHeroInfoPopup", "label: Cara");
                ben.Send("click CommonHeroInfoPopup/btn_apply");
                Until(() => cara.Friends.Contains(dan.HeroUUID) && dan.Friends.Contains(cara.HeroUUID));
                ann.Send("click CommonHeroInfoPopup/btn_black");
                server.WaitForEvent("saveBlackListData");
                Say(ben, "Secret");
                ben.ShowWith("FightWindow", "label: Dan: Secret");
                // The room is entered again on black-listing: its recent lines come back without Dan's (his rows' content labels).
                Until(() => !ann.Show("FightWindow").Replace("\r", "").Contains("label: Hi Cara\n"));
                Assert.DoesNotContain("label: Secret", ann.ShowWith("FightWindow", "label: Cara: Hello Dan"));
                // The black list (btn_blackList) lists Dan; his row's deleteButton takes him off it.
                ann.Send("click FightWindow/btn_blackList");
                Assert.Contains("label: 1/100", ann.ShowWith("BlackListPopup", "label: Dan"));
                ann.Send("click BlackListPopup/deleteButton");
                ann.ShowWith("BlackListPopup", "label: 0/100");
                // The emptied list reaches the server too, so the recovery data blocks no one.
                Until(() => !server.App.Store.RecoveryData(cara)["blackListData"].ToString().Contains(dan.HeroUUID));
            }
        }
    }
}

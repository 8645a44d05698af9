using Game.Tests.Helpers;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Social
{
    public class ChatTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public ChatTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>
        /// J110: FightWindow btn_ChatRoom opens the chat room page on the hero's room; a line sent with btn_send ("roomChat")
        /// comes back from the server to the sender and to a second player in the same room; a friend request to
        /// oneself (from one's own line) is refused.
        /// </summary>
        [Fact]
        public void ALineSentInTheRoomReachesBothPlayers()
        {
            using (var ann = new PlayerProcess(server.Url, "ch1"))
            using (var ben = new PlayerProcess(server.Url, "ch2"))
            {
                StartSteps.CreateHero(ann, "ChAnn");
                StartSteps.CreateHero(ben, "ChBen");
                foreach (var player in new[] { ann, ben })
                {
                    player.Send("click MenuFixWindow/btn_fight");
                    player.Show("FightWindow");
                    player.Send("click FightWindow/btn_ChatRoom");
                    player.ShowWith("FightWindow", "label: World");
                }
                ann.Send("type FightWindow/input_chat Hello there");
                ann.Send("click FightWindow/btn_send");
                ann.ShowWith("FightWindow", "label: ChAnn: Hello there");
                ben.ShowWith("FightWindow", "label: ChAnn: Hello there");
                // Her own line's sender opens her own profile; the server refuses a friend request to oneself.
                ann.Send("click FightWindow/RedPackColumn0/SenderName");
                ann.ShowWith("CommonHeroInfoPopup", "label: ChAnn");
                ann.Send("click CommonHeroInfoPopup/btn_apply");
                ann.ShowWith("ShortPopUpWindow", "label: You cannot add yourself.", 10);
            }
        }
    }
}

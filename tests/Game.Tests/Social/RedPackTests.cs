using Game.Tests.Helpers;
using Game.Tests.Start;
using GameServer;
using Xunit;

namespace Game.Tests.Social
{
    public class RedPackTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public RedPackTests(ServerHost server)
        {
            this.server = server;
        }

        private RedPackRecord Pack(int id, string content, params string[][] opened)
        {
            var pack = new RedPackRecord { ID = id, RoomId = "1", SenderUUID = "eve", SenderName = "Eve", SenderHeroType = "Archer", Content = content,
                Type = "small", TotalDiamond = 10, TotalNum = 1, SendTime = Clock.Now() };
            pack.Opened.AddRange(opened);
            server.App.Store.RedPacks.Add(pack);
            return pack;
        }

        /// <summary>
        /// J112: the chat page's btn_checkRedPack lists the room's packs with shares left ("checkAllRedPack", RedPackCheckPopup); a
        /// row's pack opens it ("openRedPack", RedPackOpenPopup) and takes the share; a pack whose shares are all taken gives nothing.
        /// </summary>
        [Fact]
        public void APackOpensWithItsShareAndAnEmptyOneGivesNothing()
        {
            var full = Pack(1, "For you");
            var empty = Pack(2, "Too late", new[] { "zed", "Zed", "10" });
            // Eve's empty pack is in the room's recent lines, as the chat server keeps a sent pack's line.
            ChatSession.ToRoom(server.App, "1", GameSession.RedPackLine(empty)).Wait();
            using (var player = new PlayerProcess(server.Url, "rp1"))
            {
                StartSteps.CreateHero(player, "Rae");
                player.Send("click MenuFixWindow/btn_fight");
                player.Show("FightWindow");
                player.Send("click FightWindow/btn_ChatRoom");
                player.ShowWith("FightWindow", "label: Too late");
                player.Send("click FightWindow/RedPackColumn0/RedPackMsg(Clone)");
                Assert.Contains("label: This red pack is empty.", player.ShowWith("RedPackOpenPopup", "label: Opened 1/1, diamonds 10/10"));
                player.Send("click RedPackOpenPopup/closebtn");
                player.ShowWithout("RedPackOpenPopup");
                player.Send("click FightWindow/btn_checkRedPack");
                var list = player.ShowWith("RedPackCheckPopup", "label: For you");
                Assert.DoesNotContain("Too late", list.Split("[RedPackCheckPopup]")[1]);
                player.Send("click RedPackCheckPopup/RedPackMsg(Clone)");
                Assert.Contains("label: Opened 1/1, diamonds 10/10", player.ShowWith("RedPackOpenPopup", "label: Eve's red pack (small)"));
                server.WaitForEvent("getRedPackDiamond");
                Assert.Equal("Rae", full.Opened[0][1]);
            }
            Assert.Single(empty.Opened);
        }
    }
}

using System.Linq;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J123: the arena of a hero at stage 12, with three other heroes in the server's store as its opponents.</summary>
    public class ArenaTests : IClassFixture<ArenaTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("arena", 12)
            {
                foreach (var name in new[] { "Foe1", "Foe2", "Foe3" })
                {
                    bool created;
                    Server.App.Store.AddHero(Server.App.Store.GetOrCreateAccount("0@" + name, out created), "Warrior", name);
                }
            }

            /// <summary>Enters with that many arena chances left and opens the arena from the castle.</summary>
            public PlayerProcess EnterArena(int chancesLeft)
            {
                var player = Enter("\"LeftPvpRushTime\":" + chancesLeft + ",\"PvpBuyTimes_Num\":1");
                player.Send("click MenuFixWindow/btn_castle");
                player.Show("CastleWindow");
                player.Send("click CastleWindow/btn_pvp");
                return player;
            }
        }

        private readonly Hero hero;

        public ArenaTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// btn_pvp lists the three opponents in PvpWindow (the rules in pvprulePopup); a challenge fights the opponent from
        /// FightWindow, and the server keeps the fight in the hero's record, which btn_record lists (PvpRecordPopup).
        /// </summary>
        [Fact]
        public void AChallengeFightsTheOpponentAndTheServerKeepsTheResult()
        {
            using (var player = hero.EnterArena(5))
            {
                var arena = player.ShowWith("PvpWindow", "label: Foe3");
                Assert.Contains("label: Foe1", arena);
                player.Send("click PvpWindow/btn_rule");
                player.Send("click pvprulePopup/btn_close");
                player.Send("click PvpWindow/playerInfoItem1/btn_challenge");
                player.ShowWith("FightWindow", "label: Get ready to fight Foe1");
                Assert.True(SpinWait.SpinUntil(() => hero.Record.PvpRecords.Count > 0, 60000));
                Assert.Contains("\"Name\":\"Foe1\"", hero.Record.PvpRecords.Last());
                player.Send("click MenuFixWindow/btn_castle");
                player.Show("CastleWindow");
                player.Send("click CastleWindow/btn_pvp");
                player.Show("PvpWindow");
                player.Send("click PvpWindow/btn_record");
                Assert.Contains("label: Foe1", player.Show("PvpRecordPopup"));
            }
        }

        /// <summary>With no arena chance left a challenge offers to buy one (NormalPurchasePopup) and asks the server for no fight.</summary>
        [Fact]
        public void WithNoChanceLeftAChallengeOffersToBuyOne()
        {
            using (var player = hero.EnterArena(0))
            {
                player.ShowWith("PvpWindow", "label: Foe3");
                int asked = StartSteps.Events(hero.Server, "startPvp").Count;
                player.Send("click PvpWindow/playerInfoItem2/btn_challenge");
                player.Show("NormalPurchasePopup");
                Assert.Equal(asked, StartSteps.Events(hero.Server, "startPvp").Count);
            }
        }
    }
}

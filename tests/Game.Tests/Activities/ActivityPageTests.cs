using System.Collections.Generic;
using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using GameServer;
using Xunit;

namespace Game.Tests.Activities
{
    /// <summary>The hub pages the server runs when asked (ServerApp.ActivityIds): gift code, first top-up, total top-up, the wheels.</summary>
    public class ActivityPageTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public ActivityPageTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>Makes the user's hero (named as the user, capitalised) on the server and returns its record.</summary>
        private HeroRecord NewHero(string user)
        {
            StartSteps.NewHeroOnServer(server, user, char.ToUpper(user[0]) + user.Substring(1));
            return server.App.Store.FindAccount("0@" + user).Heroes.Single();
        }

        /// <summary>A Player that enters with the user's hero (or creates it, for a new user) and opens the activity hub.</summary>
        private PlayerProcess OpenHub(string user, bool newUser = false)
        {
            var player = new PlayerProcess(server.Url, user);
            if (newUser)
            {
                StartSteps.CreateHero(player, char.ToUpper(user[0]) + user.Substring(1));
            }
            else
            {
                StartSteps.EnterWithFirstHero(player);
            }
            player.Send("click MenuFixWindow/btn_castle");
            player.Send("click CastleWindow/btn_activity");
            return player;
        }

        /// <summary>
        /// J78, J76, J75: on the gift code page a code the server does not know shows its error and a known one is redeemed
        /// once; the total top-up page shows what the account topped up and its btn_go, like the first top-up page's, leads to
        /// EDPurchasePopup.
        /// </summary>
        [Fact]
        public void AGiftCodeIsRedeemedAndTheTopUpPagesLeadToThePurchase()
        {
            server.App.ActivityIds = new HashSet<int> { 14, 15, 16 };
            using (var player = OpenHub("actc", true))
            {
                player.ShowWith("EDActivityPopup", "btnChangeCode, btnFirstBuy, btndiamond");
                player.Send("type EDActivityPopup/input_changeCode NOPE");
                player.Send("click EDActivityPopup/page_ChangeCode/btn_get");
                player.ShowWith("ShortPopUpWindow", "This code does not exist.");
                player.Send("type EDActivityPopup/input_changeCode GIFT100");
                player.Send("click EDActivityPopup/page_ChangeCode/btn_get");
                server.WaitForEvent("changeCode");
                Assert.True(System.Threading.SpinWait.SpinUntil(() => server.App.Store.FindAccount("0@actc").Heroes.Single().CodesUsed.Contains("GIFT100"), 10000));
                player.Send("click EDActivityPopup/btndiamond");
                player.ShowWith("EDActivityPopup", "label: ¥0");
                player.Send("click EDActivityPopup/btnFirstBuy");
                player.ShowWith("EDActivityPopup", "label: Make your first top-up");
                player.Send("click EDActivityPopup/page_FirstBuy/btn_go");
                Assert.DoesNotContain("[EDActivityPopup]", player.ShowWith("EDPurchasePopup", "btn_purchase"));
            }
        }

        /// <summary>
        /// J80, J81: a hero with one boss-kill spin spins the lucky wheel (the server keeps the spin in its plate record), and a
        /// second spin is refused; at VIP 0 the diamond wheel has no spin either.
        /// </summary>
        [Fact]
        public void TheWheelsSpinWhileASpinIsLeft()
        {
            server.App.ActivityIds = new HashSet<int> { 17, 18 };
            var hero = NewHero("actw");
            hero.OtherRewards["plate"] = "{\"CurAvailableTimes\":1,\"TurnedTimes\":0,\"BossKilledNum\":0}";
            using (var player = OpenHub("actw"))
            {
                player.ShowWith("EDActivityPopup", "label: Spins left: [FFF088FF]1[-]");
                player.Send("click EDActivityPopup/page_Plate/btn_go");
                player.ShowWith("EDActivityPopup", "label: Won");
                Assert.Contains("\"TurnedTimes\":1", hero.OtherRewards["plate"]);
                player.Send("click EDActivityPopup/page_Plate/btn_go");
                player.ShowWith("ShortPopUpWindow", "No spin left.");
                player.ShowWithout("ShortPopUpWindow");
                player.Send("click EDActivityPopup/btnDiamondPlate");
                player.ShowWith("EDActivityPopup", "label: Spins used: [FFF088FF]0[-]/0");
                player.Send("click EDActivityPopup/page_DiamondPlate/btn_go");
                server.WaitForEvent("getServerStatus");
                player.ShowWith("ShortPopUpWindow", "No spin left.");
            }
        }

        /// <summary>J77: the genius discount notice shows its price cut; its btn_go at a hero without the genius store gives the code's message.</summary>
        [Fact]
        public void TheDiscountNoticeLeadsToItsStoreOnceUnlocked()
        {
            server.App.ActivityIds = new HashSet<int> { 11 };
            using (var player = OpenHub("actd", true))
            {
                player.ShowWith("EDActivityPopup", "label: Ten genius draws at 80% of the price.");
                player.Send("click EDActivityPopup/page_GeniusDiscount/btn_go");
                player.ShowWith("ShortPopUpWindow", "The genius store is not unlocked yet.");
            }
        }

        /// <summary>J79: a weekly task done (20 stages cleared) is received on the weekly page; the server keeps the task at its next level.</summary>
        [Fact]
        public void AWeeklyTaskDoneIsReceived()
        {
            server.App.ActivityIds = new HashSet<int> { 19 };
            var hero = NewHero("actk");
            hero.OtherRewards["weekly_activity"] = "[{\"ID\":1,\"CurrentLevel\":1,\"CurrentValue\":20,\"IsReceved\":false}]";
            using (var player = OpenHub("actk"))
            {
                player.ShowWith("EDActivityPopup", "label: 20/20");
                player.Send("click EDActivityPopup/WeeklyActivityItem0/btn_get");
                player.ShowWith("EDActivityPopup", "label: 20/50");
                Assert.Contains("\"CurrentLevel\":2", hero.OtherRewards["weekly_activity"]);
            }
        }

        /// <summary>
        /// J82: the power race page lists the server's heroes by power with the rank prizes; a chest not reached shows its rewards
        /// (ChestHintPopup), a reached one is claimed.
        /// </summary>
        [Fact]
        public void ThePowerRaceRanksAndItsChestsOpen()
        {
            server.App.ActivityIds = new HashSet<int> { 20 };
            var hero = NewHero("actp");
            using (var player = OpenHub("actp"))
            {
                player.ShowWith("EDActivityPopup", "label: Actp");
                player.Send("click EDActivityPopup/chest2");
                Assert.Contains("label: x50", player.Show("ChestHintPopup"));
                player.Send("click ChestHintPopup/btn_close");
                player.Send("click EDActivityPopup/chest1");
                Assert.True(System.Threading.SpinWait.SpinUntil(() => hero.ActivityReceived.Contains("20:1"), 10000));
            }
        }

        /// <summary>
        /// J49: a hero with 2000 diamonds draws the pet lottery once and ten times (PetDrawingRewardPopup shows the draw); the
        /// server keeps the score (11) and ranks the hero on the page.
        /// </summary>
        [Fact]
        public void ThePetLotteryDrawsOnceAndTenTimes()
        {
            server.App.ActivityIds = new HashSet<int> { 21 };
            var hero = NewHero("actl");
            hero.Saved["heroCommonData"]["Diamond"] = 2000;
            using (var player = OpenHub("actl"))
            {
                player.ShowWith("EDActivityPopup", "label: Draw once");
                player.Send("click EDActivityPopup/page_PetActivity/btn_once");
                player.Show("PetDrawingRewardPopup");
                player.Send("click PetDrawingRewardPopup/btn_close");
                player.Send("click EDActivityPopup/page_PetActivity/btn_tence");
                Assert.True(System.Threading.SpinWait.SpinUntil(() => hero.PetActivityScore == 11, 15000));
            }
        }

        /// <summary>
        /// J83, J84: the arena damage race lists the server's heroes; the spend race ranks them by the diamonds they spent
        /// (logConsumeMoney), and the top-up and daily races ask the server for their boards.
        /// </summary>
        [Fact]
        public void TheDamageTopUpAndSpendRacesListTheServersHeroes()
        {
            server.App.ActivityIds = new HashSet<int> { 22, 23, 24, 25, 26 };
            var hero = NewHero("actr");
            hero.DiamondsSpent["2020-01-01"] = 80;
            using (var player = OpenHub("actr"))
            {
                player.ShowWith("EDActivityPopup", "label: Damage: 0");
                player.Send("click EDActivityPopup/btnAllCostRank");
                var race = player.ShowWith("EDActivityPopup", "label: 80");
                Assert.True(race.IndexOf("label: Actr") < race.IndexOf("label: 80"));
                foreach (var board in new[] { "TotalPurchaseRank", "OnePurchaseRank", "OneCostRank" })
                {
                    player.Send("click EDActivityPopup/btn" + board);
                    server.WaitForEvent("get" + board);
                }
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Threading;
using Game.Tests.Fight;
using Game.Tests.Helpers;
using Game.Tests.Start;
using GameServer;
using LitJson;
using Xunit;

namespace Game.Tests.Purchase
{
    public class PurchaseHero : FightHero
    {
        public PurchaseHero() : base("pur", 1)
        {
        }
    }

    public class PurchaseTests : IClassFixture<PurchaseHero>
    {
        private readonly PurchaseHero hero;

        public PurchaseTests(PurchaseHero hero)
        {
            this.hero = hero;
        }

        private int Diamonds
        {
            get { return (int)hero.Common["Diamond"]; }
        }

        /// <summary>Castle btn_purchase, then a pack's btn_purchase in EDPurchasePopup; returns the order the server issued for it.</summary>
        private OrderRecord Buy(PlayerProcess player, string row)
        {
            int issued = hero.Record.Orders.Count;
            player.Send("click MenuFixWindow/btn_castle");
            player.Send("click CastleWindow/btn_purchase");
            player.ShowWith("EDPurchasePopup", "label: [FFFF28FF]NT$[-] 30");
            player.Send("click EDPurchasePopup/" + row + "/btn_purchase");
            player.ShowWith("ShortPopUpWindow", "Payment failed.");
            Assert.Equal(issued + 1, hero.Record.Orders.Count);
            return hero.Record.Orders.Last();
        }

        private void Until(Func<bool> done)
        {
            Assert.True(SpinWait.SpinUntil(done, 15000), "the server's store does not hold it: " + hero.Common.ToJson());
        }

        private void Quit(PlayerProcess player)
        {
            player.Send("quit");
            player.WaitForExit();
            hero.WaitForLastRun();
        }

        /// <summary>
        /// J126: EDPurchasePopup lists the packs; a pack's btn_purchase gets a QuickSDK order id from the server and the
        /// channel's pay, which the billing stand-in refuses. When the channel then reports the order paid, the server sends
        /// "buy": the purchase mail is claimed, the pack's diamonds and first-time bonus are granted, the total top-up
        /// activity counts them, and the order the device kept is cleared.
        /// </summary>
        [Fact]
        public void APackTheChannelReportsPaidIsDeliveredByItsMail()
        {
            int before = Diamonds;
            using (var player = hero.Enter())
            {
                var order = Buy(player, "PurchaseItem1");
                Assert.Equal("diamond_60", order.ProductId);
                int topUp = Purchases.DiamondsBought(hero.Record, false) + 60;
                Assert.True(Purchases.ChannelPaid(hero.Server.App, order.OrderId));
                Assert.Contains("label: x120", player.Show("CommonRewardPopup").Replace("\r", ""));
                Until(() => order.Received && Diamonds == before + 120);
                // The client asks for its activity progress again: the total top-up counts the pack's 60 diamonds.
                player.Send("click CastleWindow/btn_activity");
                player.Send("click EDActivityPopup/btnSumDiamond");
                player.ShowWith("EDActivityPopup", "label: " + topUp + "/300");
                Quit(player);
                Assert.Equal("", StartSteps.SavedPrefs(player)[hero.Record.HeroUUID + "_CurrentOrderId"]["string"].ToString());
            }
        }

        /// <summary>A payment the billing stand-in refuses grants nothing, and neither the server nor the device keeps an order to deliver.</summary>
        [Fact]
        public void APaymentTheBillingRefusesGrantsNothingAndKeepsNoOrder()
        {
            int before = Diamonds;
            using (var player = hero.Enter())
            {
                var order = Buy(player, "PurchaseItem2");
                Quit(player);
                Assert.False(order.Paid);
                Assert.Equal(before, Diamonds);
                Assert.False(StartSteps.SavedPrefs(player).ContainsKey(hero.Record.HeroUUID + "_CachedOrder"));
            }
        }

        /// <summary>
        /// J127: an order the channel reports paid while the game is closed waits in a purchase mail; at the next login on the
        /// device that bought it (HandleMailDealMails) the mail is claimed and its diamonds granted.
        /// </summary>
        [Fact]
        public void AnOrderPaidWhileTheGameWasClosedIsRecoveredFromItsMailAtLogin()
        {
            int before = Diamonds;
            string device;
            OrderRecord order;
            using (var player = hero.Enter())
            {
                order = Buy(player, "PurchaseItem2");
                Quit(player);
                device = player.DataDir;
            }
            Assert.True(Purchases.ChannelPaid(hero.Server.App, order.OrderId));
            using (var player = new PlayerProcess(hero.Server.Url, "pur", device))
            {
                StartSteps.EnterWithFirstHero(player);
                Until(() => order.Received && Diamonds == before + 600);
            }
        }

        /// <summary>
        /// A paid order the server has already delivered is not granted twice: the order cached on the device is sent at login
        /// (TryResendCachedOrder, "queryOrder"), the server confirms it without sending "buy", and the device drops it.
        /// </summary>
        [Fact]
        public void APaidOrderTheServerHasDeliveredIsNotGrantedTwice()
        {
            var order = new OrderRecord { OrderId = "delivered1", ProductId = "ultra_card", Money = 98, Paid = true, PaidTime = Clock.Now(), MailId = 100, Received = true };
            hero.Record.Orders.Add(order);
            int before = Diamonds;
            string key = hero.Record.HeroUUID + "_CachedOrder";
            var device = Directory.CreateTempSubdirectory("player-").FullName;
            var cached = GameSession.Obj("CurOrderType", 0, "UserId", "0@pur", "CpOrderId", order.OrderId, "HeroUUId", hero.Record.HeroUUID);
            File.WriteAllText(Path.Combine(device, "PlayerPrefs.json"), GameSession.Obj(key, GameSession.Obj("string", cached.ToJson())).ToJson());
            using (var player = new PlayerProcess(hero.Server.Url, "pur", device))
            {
                StartSteps.EnterWithFirstHero(player);
                Assert.Equal("delivered1", hero.Server.WaitForEvent("queryOrder")["cpOrderId"].ToString());
                Quit(player);
                Assert.False(StartSteps.SavedPrefs(player).ContainsKey(key));
                Assert.Equal(before, Diamonds);
                Assert.Empty(StartSteps.Events(hero.Server, "receiveMailReward").Where(e => e["mailId"].ToString() == order.MailId.ToString()));
            }
        }
    }
}

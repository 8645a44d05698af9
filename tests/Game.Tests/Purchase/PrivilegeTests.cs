/*
 * Checks the VIP side of purchases against a shared hero that already holds one paid, delivered
 * order of 6. One test follows the monthly top-up total through a forced reconnect. The other
 * claims a VIP level's reward in PrivilegePopup and follows its buy button back to the pack list.
 * Both tests share one VipHero fixture, so orders and diamonds added by one test stay for the
 * other.
 */
using System.Collections.Generic;
using System.Threading;
using Game.Tests.Fight;
using GameServer;
using Xunit;

namespace Game.Tests.Purchase
{
    /// <summary>A hero whose 60-diamond pack (NT$ 6) was paid and delivered: VIP 1.</summary>
    public class VipHero : FightHero
    {
        public VipHero() : base("vip", 1)
        {
            // The Money of 6 is the base that the first test's ¥6 label expects.
            Record.Orders.Add(new OrderRecord { OrderId = "vip1", ProductId = "diamond_60", Money = 6, Paid = true, PaidTime = Clock.Now(), MailId = 1, Received = true });
            Server.App.ActivityIds = new HashSet<int> { 16 };
        }
    }

    public class PrivilegeTests : IClassFixture<VipHero>
    {
        private readonly VipHero hero;

        public PrivilegeTests(VipHero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// J128: the login's purchaseValue is what the account paid this month (the total top-up page shows it); an order paid
        /// meanwhile counts after the next refresh.
        /// </summary>
        [Fact]
        public void ThePurchaseTotalComesWithTheLoginAndTheRefresh()
        {
            using (var player = hero.Enter())
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_activity");
                player.Send("click EDActivityPopup/btndiamond");
                player.ShowWith("EDActivityPopup", "label: ¥6\n");
                // This second paid order of 30 is added while the client is connected. The label
                // only reaches 6 + 30 = 36 after the refresh below.
                hero.Record.Orders.Add(new OrderRecord { OrderId = "vip2", ProductId = "diamond_300", Money = 30, Paid = true, PaidTime = Clock.Now(), MailId = 2 });
                // The test drops the game sockets, waits until none are open, then pauses and
                // resumes the client, and waits for its refresh event. The 200 ms sleep gives the
                // drop time to settle before the pause.
                hero.Server.App.DropGameSockets();
                SpinWait.SpinUntil(() => hero.Server.App.OpenGameSockets == 0, 10000);
                Thread.Sleep(200);
                player.Send("pause");
                player.Send("resume");
                hero.Server.WaitForEvent("refresh");
                player.Send("click EDActivityPopup/btn_close");
                player.Send("click CastleWindow/btn_activity");
                player.Send("click EDActivityPopup/btndiamond");
                player.ShowWith("EDActivityPopup", "label: ¥36\n");
            }
        }

        /// <summary>
        /// J129: EDPurchasePopup's VIP button opens PrivilegePopup at the hero's VIP level; the level's reward is claimed
        /// (PrivilegeManager.ReceiveReward) and btn_buy offers the purchase.
        /// </summary>
        [Fact]
        public void AVipLevelsRewardIsClaimedInThePrivilegePopup()
        {
            int before = (int)hero.Common["Diamond"];
            using (var player = hero.Enter())
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_purchase");
                player.Send("click EDPurchasePopup/btn_privilege");
                player.ShowWith("PrivilegePopup", "label: VIP2 privileges");
                // spr_left steps back from the VIP2 page to the VIP1 page, whose reward is then
                // claimed.
                player.Send("click PrivilegePopup/spr_left");
                var popup = player.ShowWith("PrivilegePopup", "label: VIP1 privileges").Replace("\r", "");
                Assert.Contains("label: VIP1\n", popup);
                Assert.Contains("label: 60/300\n", popup);
                player.Send("click PrivilegePopup/btn_get");
                player.Show("CommonRewardPopup");
                // The server's store, not the screen, must show exactly 100 more diamonds within
                // 15 seconds.
                Assert.True(SpinWait.SpinUntil(() => (int)hero.Common["Diamond"] == before + 100, 15000));
                player.Send("click CommonRewardPopup/btn_close");
                // The purchase popup is closed first, so the later ShowWith proves that btn_buy
                // reopened it.
                player.Send("click EDPurchasePopup/btn_close");
                player.ShowWithout("EDPurchasePopup");
                player.Send("click PrivilegePopup/btn_buy");
                player.ShowWith("EDPurchasePopup", "btn_purchase");
            }
        }
    }
}

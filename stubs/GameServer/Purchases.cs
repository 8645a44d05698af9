// Stand-in for the game server's purchase side: it issues order ids, takes the channel's payment notice, sends a purchase
// mail per paid order ("buy"; the mail is received as any other, receiveMailReward), answers the client's order queries,
// and sums the purchases for the login and refresh replies.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>An order the server issued for a hero's purchase; once paid it is delivered by its purchase mail (MailId).</summary>
    public class OrderRecord
    {
        public string OrderId;
        public string ProductId;
        public int Money;
        public bool Paid;
        public long PaidTime;
        /// <summary>The id of its purchase mail among the hero's mails (given when paid; a number, as the client reads it).</summary>
        public int MailId;
        /// <summary>The purchase mail was claimed: its diamonds or card went to the hero.</summary>
        public bool Received;
    }

    public static class Purchases
    {
        /// <summary>The products sold (the client's purchase table): price, diamonds bought, first-time and repeat bonus, card type.</summary>
        private static readonly Dictionary<string, object[]> Products = new Dictionary<string, object[]>
        {
            { "diamond_60", new object[] { 6, 60, 60, 0, "" } },
            { "diamond_300", new object[] { 30, 300, 300, 30, "" } },
            { "month_card", new object[] { 25, 0, 0, 0, "MonthCard" } },
            { "ultra_card", new object[] { 98, 0, 0, 0, "UltraCard" } }
        };

        /// <summary>The diamonds a card's purchase mail holds, as the client's SDKPayMentManager counts them.</summary>
        private static readonly Dictionary<string, int> CardDiamonds = new Dictionary<string, int> { { "MonthCard", 150 }, { "UltraCard", 500 } };

        /// <summary>The order id reply (get&lt;Channel&gt;OrderID): a new unpaid order for a product sold, with the fields the channel's pay reads.</summary>
        public static JsonData IssueOrder(HeroRecord hero, JsonData data)
        {
            string productId = data == null || !data.ContainsKey("productID") ? null : data["productID"].ToString();
            if (hero == null || productId == null || !Products.ContainsKey(productId))
            {
                return GameSession.Obj("isSuccess", false);
            }
            var order = new OrderRecord { OrderId = Guid.NewGuid().ToString("N").Substring(0, 16), ProductId = productId, Money = (int)Products[productId][0] };
            lock (hero.Orders)
            {
                hero.Orders.Add(order);
            }
            return GameSession.Obj("isSuccess", true, "orderID", order.OrderId, "productID", productId, "productName", data["productName"],
                "productDesc", data["productDesc"], "money", order.Money, "extension", data["extension"]);
        }

        /// <summary>The hero and its order with that id, or null.</summary>
        public static OrderRecord FindOrder(Store store, string orderId, out HeroRecord owner)
        {
            foreach (var hero in store.AllHeroes())
            {
                lock (hero.Orders)
                {
                    var order = hero.Orders.Find(o => o.OrderId == orderId);
                    if (order != null)
                    {
                        owner = hero;
                        return order;
                    }
                }
            }
            owner = null;
            return null;
        }

        /// <summary>
        /// The channel's payment notice for an order (what the channel's server sends the game server once the player has
        /// paid). Only tests call it, as the billing stand-ins answer unpaid. The order becomes paid and its purchase mail is
        /// kept; an open session of the hero is sent "buy" for it. A repeated notice changes nothing (returns false).
        /// </summary>
        public static bool ChannelPaid(ServerApp app, string orderId)
        {
            HeroRecord hero;
            var order = FindOrder(app.Store, orderId, out hero);
            if (order == null)
            {
                return false;
            }
            lock (hero.Orders)
            {
                if (order.Paid)
                {
                    return false;
                }
                order.Paid = true;
                order.PaidTime = Clock.Now();
                order.MailId = hero.Mails.Select(m => { int id; return int.TryParse(m.MailId, out id) ? id : 0; }).DefaultIfEmpty(0).Max() + 1;
            }
            hero.Mails.Add(Mail(hero, order));
            app.Store.Write();
            var session = app.SessionOf(hero);
            if (session != null)
            {
                session.Reply("buy", BuyData(hero, order)).GetAwaiter().GetResult();
            }
            return true;
        }

        /// <summary>The hero's first paid order that matches (null: none, or no hero).</summary>
        public static OrderRecord PaidOrder(HeroRecord hero, Func<OrderRecord, bool> match)
        {
            if (hero == null)
            {
                return null;
            }
            lock (hero.Orders)
            {
                return hero.Orders.Find(o => o.Paid && match(o));
            }
        }

        /// <summary>The "buy" notice of a paid order: its purchase mail and the hero's purchase totals and cards.</summary>
        public static JsonData BuyData(HeroRecord hero, OrderRecord order)
        {
            return Totals(hero, GameSession.Obj("productId", order.ProductId, "mailId", order.MailId, "diamond", Diamonds(hero, order),
                "localOrderId", order.OrderId, "sdkOrderId", "standin-" + order.OrderId, "amount", order.Money.ToString()));
        }

        /// <summary>
        /// The purchase totals a login, refresh or "buy" reply carries: the money paid this month (purchaseValue), the diamonds
        /// bought in delivered packs (vipValue), and the days left on the cards (30 from each card's payment).
        /// </summary>
        public static JsonData Totals(HeroRecord hero, JsonData reply)
        {
            List<OrderRecord> paid;
            lock (hero.Orders)
            {
                paid = hero.Orders.FindAll(o => o.Paid);
            }
            var month = DateTimeOffset.UtcNow.ToString("yyyy-MM");
            reply["purchaseValue"] = paid.Where(o => DateTimeOffset.FromUnixTimeSeconds(o.PaidTime).ToString("yyyy-MM") == month).Sum(o => o.Money);
            reply["vipValue"] = paid.Where(o => o.Received).Sum(o => (int)Products[o.ProductId][1]);
            foreach (var card in new[] { "month", "ultra" })
            {
                var last = paid.Where(o => (string)Products[o.ProductId][4] == (card == "month" ? "MonthCard" : "UltraCard")).Select(o => o.PaidTime).DefaultIfEmpty(0).Max();
                reply[card + "CardDays"] = last == 0 ? 0 : Math.Max(0, 30 - (int)((Clock.Now() - last) / 86400));
            }
            return reply;
        }

        /// <summary>The diamonds bought in the hero's paid packs, in all or today: the top-up activities' and boards' measure.</summary>
        public static int DiamondsBought(HeroRecord hero, bool today)
        {
            lock (hero.Orders)
            {
                return hero.Orders.Where(o => o.Paid && (!today || DateTimeOffset.FromUnixTimeSeconds(o.PaidTime).UtcDateTime.Date == DateTime.UtcNow.Date))
                    .Sum(o => (int)Products[o.ProductId][1]);
            }
        }

        /// <summary>
        /// An order mail as the client reads it: a pack's text is twice the diamonds bought followed by "鑽石禮包" (the client
        /// counts half of it towards VIP), a card's is its name; the reward is the diamonds with the first-time or repeat bonus.
        /// </summary>
        private static MailRecord Mail(HeroRecord hero, OrderRecord order)
        {
            var product = Products[order.ProductId];
            string card = (string)product[4];
            string text = card == "MonthCard" ? "月卡禮包" : card == "UltraCard" ? "至尊卡禮包" : ((int)product[1] * 2) + "鑽石禮包";
            var mail = new MailRecord { MailId = order.MailId.ToString(), MailTitle = "Purchase", MailText = text, SenderName = "System", SendTime = order.PaidTime.ToString(), Tag = "Purchase" };
            mail.Rewards.Add(GameSession.Obj("Type", "Diamond", "Value", Diamonds(hero, order), "ID", 0).ToJson());
            return mail;
        }

        /// <summary>The diamonds an order gives: a card's, or the pack's with the first-time bonus when no earlier order of it was paid, else the repeat bonus.</summary>
        private static int Diamonds(HeroRecord hero, OrderRecord order)
        {
            var product = Products[order.ProductId];
            string card = (string)product[4];
            if (card != "")
            {
                return CardDiamonds[card];
            }
            bool first;
            lock (hero.Orders)
            {
                first = !hero.Orders.TakeWhile(o => o != order).Any(o => o.Paid && o.ProductId == order.ProductId);
            }
            return (int)product[1] + (first ? (int)product[2] : (int)product[3]);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Start;
using LitJson;
using Xunit;

namespace Game.Tests.Equipment
{
    /// <summary>J59-J61, J63-J70: the bag, melt and make, refine, items, rewards, fashion and the dress store. One Mage, prepared in the server's store before each run.</summary>
    public class EquipmentTests : IClassFixture<EquipmentTests.Hero>
    {
        public sealed class Hero : IDisposable
        {
            public readonly ServerHost Server = new ServerHost();
            private int seen;

            public Hero()
            {
                StartSteps.NewHeroOnServer(Server, "equip", "Eq");
            }

            public JsonData Saved(string key)
            {
                return Server.App.Store.FindAccount("0@equip").Heroes.Single().Saved[key];
            }

            /// <summary>The bag holds these equipment (ID and colour, quality 1 or 5 as the table has them); the items are set to the counts.</summary>
            public void Prepare(int gold, int meltValue, string items, params string[] bag)
            {
                // The saves of the last run's quit are all handled once its session is closed.
                SpinWait.SpinUntil(() => Server.App.SessionOf(Server.App.Store.FindAccount("0@equip").Heroes.Single()) == null, 10000);
                seen = Server.App.Store.ReceivedSnapshot().Count;
                Saved("heroCommonData")["Diamond"] = 1000;
                Saved("heroCommonData")["Gold"] = (double)gold;
                Saved("heroCommonData")["MeltValue"] = meltValue;
                // The bag is back at its first size (a run may have enlarged it).
                Saved("heroCommonData")["BagCapacity"] = 50;
                Saved("heroEquipData")["BagEquipData"] = "[" + string.Join(",", bag.Select(e => "{\"ID\":" + e.Split(' ')[0] + ",\"CurLevel\":"
                    + (e.StartsWith("41") ? 5 : 1) + ",\"IsEquiped\":false,\"ColorName\":\"" + e.Split(' ')[1] + "\"}")) + "]";
                Saved("heroEquipData")["WearEquipData"] = "[]";
                var counts = items.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToDictionary(i => i.Split('#')[0], i => i.Split('#')[1]);
                Saved("heroItemData")["ItemData"] = string.Join(",", Enumerable.Range(1, 46).Select(i => i + "#" + (counts.ContainsKey(i.ToString()) ? counts[i.ToString()] : "0")));
                // The dress store restocks: nothing in it is sold out.
                Saved("dressStoreData")["DressStoreData"] = "[]";
            }

            /// <summary>Waits until the server has got, since Prepare, a save of that event that holds.</summary>
            public void WaitForSave(string eventName, Func<JsonData, bool> holds)
            {
                var until = DateTime.UtcNow.AddSeconds(30);
                while (!Server.App.Store.ReceivedSnapshot().Skip(seen).Any(e => e.Key == eventName && holds(e.Value)))
                {
                    Assert.True(DateTime.UtcNow < until, "no such " + eventName + " save reached the server");
                    Thread.Sleep(100);
                }
            }

            public PlayerProcess Enter()
            {
                var player = new PlayerProcess(Server.Url, "equip");
                StartSteps.EnterWithFirstHero(player);
                player.Send("click MenuFixWindow/btn_bag");
                player.Show("BagWindow");
                return player;
            }

            public void Dispose()
            {
                Server.Dispose();
            }
        }

        private readonly Hero hero;

        public EquipmentTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>J63: the bag lists the equipment; EquipDetailPopup wears it (the server keeps it worn) and it leaves the bag.</summary>
        [Fact]
        public void TheBagWearsAnEquipment()
        {
            hero.Prepare(100, 0, "", "4103 Purple");
            using (var player = hero.Enter())
            {
                Assert.Contains("label: Helmet", player.Show("BagWindow"));
                player.Send("click BagWindow/equip_0");
                Assert.Contains("buttons: btn_wear, btn_refine, btn_close", player.Show("EquipDetailPopup"));
                player.Send("click EquipDetailPopup/btn_wear");
                hero.WaitForSave("heroEquipData", e => e["WearEquipData"].ToString().Contains("\"ID\":4103"));
                player.ShowWithout("EquipDetailPopup");
            }
        }

        /// <summary>
        /// J64 and J68: an item sold in SellItemPopup pays its price; a count above what the bag holds is held to it (10 typed, the
        /// 2 left sold, none beyond); a jewel box used there shows its reward in CommonRewardPopup; item 17 resets the attributes.
        /// </summary>
        [Fact]
        public void ItemsAreSoldAndUsed()
        {
            hero.Prepare(100, 0, "5#3 17#1 26#1");
            using (var player = hero.Enter())
            {
                player.Send("click BagWindow/item_5/btn_sell");
                Assert.Contains("label: Sell item", player.Show("SellItemPopup"));
                player.Send("click SellItemPopup/btn_sell");
                hero.WaitForSave("heroItemData", e => e["ItemData"].ToString().Contains(",5#2,"));
                player.Send("type SellItemPopup/inputSellNum 10");
                Assert.Contains("label: 2\n  label: 2\n", player.Show("SellItemPopup").Replace("\r", ""));
                player.Send("click SellItemPopup/btn_sell");
                hero.WaitForSave("heroItemData", e => e["ItemData"].ToString().Contains(",5#0,"));
                player.ShowWithout("SellItemPopup");
                player.Send("click BagWindow/item_26/btn_use");
                player.ShowWith("SellItemPopup", "label: Use item");
                player.Send("click SellItemPopup/btn_sell");
                Assert.Contains("label: Rewards", player.Show("CommonRewardPopup"));
                player.Send("click CommonRewardPopup/btn_close");
                player.Send("click BagWindow/item_17/btn_use");
                player.ShowWith("ShortPopUpWindow", "Reset done.");
                hero.WaitForSave("heroItemData", e => e["ItemData"].ToString().Contains(",17#0,") && e["ItemData"].ToString().Contains(",26#0,"));
            }
        }

        /// <summary>J65: a choice box (item 46) opens ChooseRewardPopup; the reward picked is granted and shown, and the box is spent.</summary>
        [Fact]
        public void AChoiceBoxGrantsThePickedReward()
        {
            hero.Prepare(100, 0, "46#1");
            using (var player = hero.Enter())
            {
                player.Send("click BagWindow/item_46/btn_use");
                Assert.Contains("label: Choice box", player.Show("ChooseRewardPopup"));
                player.Send("click ChooseRewardPopup/oneReward2");
                player.Send("click ChooseRewardPopup/btn_sell");
                player.Send("click ChooseRewardPopup/btn_sell");
                Assert.Contains("label: Material 5\n  label: x3", player.Show("CommonRewardPopup").Replace("\r", ""));
                hero.WaitForSave("heroItemData", e => (e["ItemData"] + ",").Contains(",46#0,") && e["ItemData"].ToString().Contains(",5#3,"));
            }
        }

        /// <summary>J59 and J60: MeltWindow from the bag melts the bag's equipment into melt value, and a forge offer is made for melt value.</summary>
        [Fact]
        public void EquipmentIsMeltedAndMade()
        {
            hero.Prepare(100, 1000, "", "4003 Blue", "4004 Blue");
            using (var player = hero.Enter())
            {
                player.Send("click BagWindow/btn_melt");
                player.Show("MeltWindow");
                player.Send("click MeltWindow/btn_startMelt");
                // New gear is among them: btn_yes melts, btn_no looks at the hero instead.
                player.ShowWith("NormalMessagePopup", "Melt it anyway?");
                player.Send("click NormalMessagePopup/btn_yes");
                hero.WaitForSave("heroCommonData", e => (int)e["MeltValue"] > 1000);
                player.Send("click MeltWindow/btn_make");
                player.ShowWith("MeltWindow", "btn_startMake");
                player.Send("click MeltWindow/makeEquip1/btn_startMake");
                player.ShowWith("ShortPopUpWindow", "Equipment made.");
                hero.WaitForSave("heroCommonData", e => (int)e["MeltValue"] < 1000);
            }
        }

        /// <summary>Melting with nothing in the bag melts nothing: the code's message shows and the melt value stays.</summary>
        [Fact]
        public void MeltingAnEmptyBagMeltsNothing()
        {
            hero.Prepare(100, 7, "");
            using (var player = hero.Enter())
            {
                player.Send("click BagWindow/btn_melt");
                player.Show("MeltWindow");
                player.Send("click MeltWindow/btn_startMelt");
                player.ShowWith("ShortPopUpWindow", "No equipment to melt.");
                Assert.Equal(7, (int)hero.Saved("heroCommonData")["MeltValue"]);
            }
        }

        /// <summary>J124's branch: with the bag full (50 equipment), closing OfflineBonusPopup asks to melt; btn_yes opens MeltWindow.</summary>
        [Fact]
        public void AFullBagSendsTheOfflineBonusToTheMelt()
        {
            hero.Prepare(100, 0, "", Enumerable.Repeat("4002 White", 50).ToArray());
            using (var player = hero.Enter())
            {
                hero.Server.App.DropGameSockets();
                SpinWait.SpinUntil(() => hero.Server.App.OpenGameSockets == 0, 5000);
                Thread.Sleep(200);
                hero.Server.App.Store.FindAccount("0@equip").Heroes.Single().LastTime = GameServer.Clock.Now() - 2 * 3600;
                player.Send("pause");
                player.Send("resume");
                player.Show("OfflineBonusPopup");
                player.Send("click OfflineBonusPopup/btn_ok");
                player.ShowWith("NormalMessagePopup", "The bag is full.");
                player.Send("click NormalMessagePopup/btn_yes");
                player.Show("MeltWindow");
            }
        }

        /// <summary>Refining without the gold it costs shows the code's message and leaves the level.</summary>
        [Fact]
        public void RefiningWithoutGoldLeavesTheLevel()
        {
            hero.Prepare(0, 0, "", "4002 White");
            using (var player = hero.Enter())
            {
                player.Send("click BagWindow/equip_0");
                player.Send("click EquipDetailPopup/btn_refine");
                player.Send("click RefinePopup/btn_refine");
                player.ShowWith("ShortPopUpWindow", "Not enough gold.");
                Assert.Contains("label: Refine level\n  label: 0\n  label: 1\n", player.Show("RefinePopup").Replace("\r", ""));
            }
        }

        /// <summary>
        /// J63, J66 and J69: the melt's question about new gear leads to HeroDetailWindow, which enlarges the bag for diamonds
        /// and shows the worn fashion in FashionShowPopup; an item's source (ItemFromDetailPopup) sells one for diamonds.
        /// </summary>
        [Fact]
        public void TheHeroDetailEnlargesTheBagAndAnItemIsBoughtFromItsSource()
        {
            hero.Prepare(100, 0, "5#1", "4006 Green");
            hero.Saved("heroFashionData")["WearFashionData"] = "[{\"FashionId\":401}]";
            using (var player = hero.Enter())
            {
                // The melt question first, before the fight behind drops gear whose own question would take its place.
                player.Send("click BagWindow/btn_melt");
                player.Send("click MeltWindow/btn_startMelt");
                player.Send("click NormalMessagePopup/btn_no");
                Assert.Contains("label: 50\n", player.Show("HeroDetailWindow").Replace("\r", ""));
                player.Send("click HeroDetailWindow/btn_enlargeBag");
                player.ShowWith("HeroDetailWindow", "label: 60\n");
                hero.WaitForSave("heroCommonData", e => (int)e["BagCapacity"] == 60);
                player.Send("click HeroDetailWindow/fashion_Helmet");
                Assert.Contains("label: HP+1%", player.Show("FashionShowPopup"));
                player.Send("click MenuFixWindow/btn_bag");
                player.Send("click BagWindow/item_5/btn_from");
                player.ShowWith("ItemFromDetailPopup", "label: 20 diamonds for one");
                player.Send("click ItemFromDetailPopup/btn_diamondTip");
                player.ShowWith("ShortPopUpWindow", "Bought.");
                hero.WaitForSave("heroItemData", e => e["ItemData"].ToString().Contains(",5#2,"));
            }
        }

        /// <summary>
        /// J117, J68 and J67: a stage chest (FightWindow's chest button) shows its rewards in GeniusChestPopup, whose btn_open takes
        /// them; the castle's idle reward is granted and shown in CommonRewardPopup; a tap on a reward shows its details.
        /// </summary>
        [Fact]
        public void TheIdleRewardIsShownWithItsDetails()
        {
            hero.Prepare(100, 0, "");
            var stored = hero.Server.App.Store.FindAccount("0@equip").Heroes.Single();
            stored.Saved["gameStatisticData"] = GameServer.GameSession.Obj("GameStatisticData", "{\"MaxStage\":30}");
            stored.Saved["offlineRewardData"] = GameServer.GameSession.Obj("OfflineRewardData",
                "{\"LastGetTime\":\"" + DateTime.Now.AddDays(-1).ToString("s") + "\",\"TodayGetTimes\":0}");
            stored.DailyResetDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
            stored.Saved["edStageChestData"] = GameServer.GameSession.Obj("EDStageChestData",
                "[{\"ID\":1,\"ChestListSaveKey\":\"[{\\\"RewardType\\\":\\\"Diamond\\\",\\\"Value\\\":30,\\\"ID\\\":0}]\"}]");
            using (var player = hero.Enter())
            {
                player.Send("click MenuFixWindow/btn_fight");
                player.Send("click FightWindow/geniusChestBtn");
                Assert.Contains("label: Diamonds\n  label: x30", player.Show("GeniusChestPopup").Replace("\r", ""));
                player.Send("click GeniusChestPopup/btn_open");
                hero.WaitForSave("heroCommonData", e => (int)e["Diamond"] == 1030);
                player.Send("click MenuFixWindow/btn_castle");
                player.ShowWith("CastleWindow", "label: Claim now");
                player.Send("click CastleWindow/btn_offLineReward");
                Assert.Contains("label: Gold\n  label: x", player.Show("CommonRewardPopup").Replace("\r", ""));
                player.Send("click CommonRewardPopup/rewardPanel/CommonRewardItem(Clone)");
                Assert.Contains("label: Owned: ", player.Show("EDCommonTipsPopup"));
            }
        }

        /// <summary>With 500 fashion coins, the dress store's page (castle btn_store, tab btn_Dress) buys its first fashion; the offer shows.</summary>
        private PlayerProcess BuyTheFirstFashion()
        {
            hero.Prepare(100, 0, "1#500");
            var player = hero.Enter();
            player.Send("click MenuFixWindow/btn_castle");
            player.Send("click CastleWindow/btn_store");
            player.Send("click StoreWindow/tabs/btn_Dress");
            player.ShowWith("StoreWindow", "label: Mage Helmet");
            player.Send("click StoreWindow/dress_1/btn_buy");
            player.ShowWith("NormalMessagePopup", "A new fashion has arrived.");
            return player;
        }

        /// <summary>J70 and J63: the dress store's page sells a fashion for fashion coins; its offer leads to ChangeFashionPopup, which wears it.</summary>
        [Fact]
        public void AFashionIsBoughtAndWorn()
        {
            using (var player = BuyTheFirstFashion())
            {
                player.Send("click NormalMessagePopup/btn_yes");
                Assert.Contains("label: Mage Helmet", player.Show("ChangeFashionPopup"));
                player.Send("click ChangeFashionPopup/btn_wear");
                hero.WaitForSave("heroFashionData", e => e["WearFashionData"].ToString().Contains("FashionId"));
            }
        }

        /// <summary>J70: a fashion bought on the dress store's page is sold out: a second btn_buy takes no more fashion coins.</summary>
        [Fact]
        public void ASoldOutFashionCannotBeBoughtAgain()
        {
            using (var player = BuyTheFirstFashion())
            {
                player.Send("click NormalMessagePopup/btn_no");
                player.ShowWithout("NormalMessagePopup");
                player.Send("click StoreWindow/dress_1/btn_buy");
            }
            // The coins left are saved at the quit, which is over once the session is closed.
            Assert.True(SpinWait.SpinUntil(() => hero.Server.App.SessionOf(hero.Server.App.Store.FindAccount("0@equip").Heroes.Single()) == null, 10000));
            Assert.StartsWith("1#400,", hero.Saved("heroItemData")["ItemData"].ToString());
        }

        /// <summary>
        /// J62 and J63: the power race page's btn_grow opens StrengthenPopup, whose btn_strengthenHero jumps to HeroDetailWindow;
        /// a jewel of the bag goes there into the worn weapon's socket (the server keeps it socketed).
        /// </summary>
        [Fact]
        public void TheGrowButtonLeadsToTheHeroWhoSocketsAJewel()
        {
            hero.Prepare(100, 0, "");
            hero.Saved("heroEquipData")["WearEquipData"] = "[{\"ID\":4001,\"CurLevel\":1,\"IsEquiped\":true,\"ColorName\":\"White\"}]";
            hero.Server.App.Store.FindAccount("0@equip").Heroes.Single().Saved["saveAllJewelData"] = GameServer.GameSession.Obj(
                "EquipedJewelData", "[]", "BagJewelData", "{\"3\":2}");
            hero.Server.App.ActivityIds = new HashSet<int> { 20 };
            using (var player = hero.Enter())
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_activity");
                player.Send("click EDActivityPopup/btn_grow");
                player.Send("click StrengthenPopup/btn_strengthenHero");
                Assert.Contains("label: Intelligence jewel\n  label: x2", player.Show("HeroDetailWindow").Replace("\r", ""));
                player.Send("click HeroDetailWindow/jewel_3");
                player.ShowWith("HeroDetailWindow", "label: x1");
                hero.WaitForSave("saveAllJewelData", e => e["EquipedJewelData"].ToString().Contains("\"EquipPos\":\"Weapon\",\"JewelIDs\":\"1#3\""));
            }
        }

        /// <summary>J61: RefinePopup from EquipDetailPopup raises the slot's refine level for gold; the server keeps it.</summary>
        [Fact]
        public void ASlotIsRefined()
        {
            hero.Prepare(100000, 0, "", "4001 White");
            using (var player = hero.Enter())
            {
                player.Send("click BagWindow/equip_0");
                player.Send("click EquipDetailPopup/btn_refine");
                player.ShowWith("RefinePopup", "label: Refine level");
                player.Send("click RefinePopup/btn_refine");
                hero.WaitForSave("heroRefineData", e => e.ToJson().Contains("\"Position\":\"Weapon\",\"CurrentLevel\":1"));
            }
        }
    }
}

using System.Linq;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Start;
using LitJson;
using Xunit;

namespace Game.Tests.Pets
{
    /// <summary>J36-J48: the pet window, its cultivation, draws, store and eggs, for heroes prepared on one server.</summary>
    public class PetTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public PetTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>
        /// A new hero on the server at stage 10 and level 10, with the fragments of pet 1, items (id, count) and diamonds;
        /// a new device then enters with it (FightWindow open).
        /// </summary>
        private PlayerProcess Enter(string user, int frags, int diamonds, params (int id, int num)[] items)
        {
            StartSteps.NewHeroOnServer(server, user, user);
            var saved = server.App.Store.FindAccount("0@" + user).Heroes.Single().Saved;
            saved["heroCommonData"]["CurMaxStage"] = 10;
            saved["heroCommonData"]["CurLevel"] = 10;
            saved["heroCommonData"]["Diamond"] = diamonds;
            saved["gameStatisticData"] = GameServer.GameSession.Obj("GameStatisticData", "{\"MaxStage\":10}");
            saved["petFrag"]["PetFragData"] = "[{\"PetId\":1,\"Value\":" + frags + "}]";
            saved["heroItemData"]["ItemData"] = string.Join(",", Enumerable.Range(1, 45).Select(i => i + "#" + items.Where(t => t.id == i).Sum(t => t.num)));
            var player = new PlayerProcess(server.Url, user);
            StartSteps.EnterWithFirstHero(player);
            return player;
        }

        /// <summary>The pet the server keeps for the hero.</summary>
        private JsonData SavedPet(string user)
        {
            var saved = server.App.Store.FindAccount("0@" + user).Heroes.Single().Saved;
            return JsonMapper.ToObject(saved["petData"]["PetData"].ToString())[0];
        }

        private void WaitFor(System.Func<bool> done)
        {
            Assert.True(SpinWait.SpinUntil(done, 10000));
        }

        /// <summary>J36, J37: btn_pet lists the pet; with its fragments btn_detail makes it, then sends it to a slot; a tap opens its cultivation.</summary>
        [Fact]
        public void APetIsMadeFromItsFragmentsAndAssigned()
        {
            using (var player = Enter("pet1", 10, 0))
            {
                player.Send("click MenuFixWindow/btn_pet");
                Assert.Contains("label: 10/10", player.Show("PetWindow"));
                player.Send("click PetWindow/petPanel/PetBookItem/btn_detail");
                player.ShowWith("PetWindow", "label: Wolf   Lv.1");
                WaitFor(() => SavedPet("pet1")["PetState"].ToString() == "Available");
                player.Send("click PetWindow/petPanel/PetBookItem/btn_detail");
                Assert.Contains("label: Lv1", player.ShowWith("PetWindow", "label: Assisting"));
                WaitFor(() => SavedPet("pet1")["PetState"].ToString() == "Assist");
                player.Send("click PetWindow/petPanel/PetBookItem");
                player.ShowWith("PetCultivateWindow", "label: Wolf   Lv.1");
            }
        }

        /// <summary>J38, J48: a food item feeds the pet its value in exp; a food the hero lacks opens SourceTipsPopup, whose btn_go leads to the Pet store.</summary>
        [Fact]
        public void FeedingUsesTheFoodAndNoFoodShowsItsSource()
        {
            using (var player = Enter("pet2", 10, 0, (30, 2)))
            {
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/petPanel/PetBookItem/btn_detail");
                player.ShowWith("PetWindow", "label: Wolf   Lv.1");
                player.Send("click PetWindow/petPanel/PetBookItem");
                player.Send("click PetCultivateWindow/feed1");
                WaitFor(() => (int)SavedPet("pet2")["CurExp"] == 10);
                player.Send("click PetCultivateWindow/feed2");
                Assert.Contains("label: Pet food M", player.Show("SourceTipsPopup"));
                player.Send("click SourceTipsPopup/btn_go");
                player.Show("StoreWindow");
            }
        }

        /// <summary>J39-J41: a star up opens the first assist attribute; a refine (item 24) raises it, and a wash of it asks first.</summary>
        [Fact]
        public void ARefinedAttributeIsWashedOnlyAfterTheConfirm()
        {
            using (var player = Enter("pet3", 30, 0, (24, 1), (23, 10)))
            {
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/petPanel/PetBookItem/btn_detail");
                player.ShowWith("PetWindow", "label: Wolf   Lv.1");
                player.Send("click PetWindow/petPanel/PetBookItem");
                player.Send("click PetCultivateWindow/btn_starUp");
                WaitFor(() => (int)SavedPet("pet3")["CurrentStar"] == 2);
                player.Send("click PetCultivateWindow/btn_Refine");
                player.Send("click PetCultivateWindow/PetAttri1/btn_choose");
                player.Send("click PetCultivateWindow/btn_refine");
                player.ShowWith("PetCultivateWindow", "label: +");
                player.Send("click PetCultivateWindow/btn_Wash");
                player.Send("click PetCultivateWindow/page_Wash/PetAttri1/btn_choose");
                player.Send("click PetCultivateWindow/btn_wash");
                player.Show("NormalMessagePopup");
                var before = SavedPet("pet3")["PetAssistSaveArray"].ToString();
                player.Send("click NormalMessagePopup/btn_yes");
                WaitFor(() => SavedPet("pet3")["PetAssistSaveArray"].ToString() != before);
            }
        }

        /// <summary>J45: btn_once without the diamonds draws nothing; with them it draws, shows PetDrawingRewardPopup and records the draw.</summary>
        [Fact]
        public void ADrawNeedsItsDiamonds()
        {
            using (var player = Enter("pet4", 0, 100))
            {
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/btn_petDrawing");
                player.Show("StoreWindow");
                player.Send("click StoreWindow/btn_tence");
                player.Send("click StoreWindow/btn_once");
                player.Show("PetDrawingRewardPopup");
                var drawn = server.WaitForEvent("recordDrawing");
                Assert.Equal("PetOnce", drawn["DrawingKey"].ToString());
                Assert.Single(StartSteps.Events(server, "recordDrawing"));
            }
        }

        /// <summary>J46, J47: the pet store sells for pet coins (item 22) and records it; FightWindow's btn_petEgg opens the new hero's egg.</summary>
        [Fact]
        public void TheStoreSellsForPetCoinsAndTheEggOpens()
        {
            using (var player = Enter("pet5", 0, 0, (22, 50)))
            {
                player.Send("click FightWindow/btn_petEgg");
                player.ShowWith("PetEggPopup", "Wolf");
                player.Send("click PetEggPopup/btn_close");
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/btn_petDrawing");
                player.Send("click StoreWindow/storeGrid/PetStoreItem/btn_buy");
                Assert.Equal("petStore", server.WaitForEvent("recordStore")["PurchaseKey"].ToString());
            }
        }
    }
}

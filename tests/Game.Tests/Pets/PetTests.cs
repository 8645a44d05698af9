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
        /// A new hero on the server at stage 10 and level 10, with the fragments of pet 1, items (id, count), diamonds and a pet gift;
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
            // A gift holding what the new hero's egg holds.
            saved["petGift"] = GameServer.GameSession.Obj("PetGiftData", saved["petEgg"]["PetEggData"].ToString());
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
            Assert.True(SpinWait.SpinUntil(done, 20000));
        }

        /// <summary>
        /// J36, J37: btn_pet lists the pet, and a tap on it shows where it comes from (PetDetailPopup); with its fragments
        /// btn_detail makes it, then sends it to a slot; a tap then opens its cultivation.
        /// </summary>
        [Fact]
        public void APetIsMadeFromItsFragmentsAndAssigned()
        {
            using (var player = Enter("pet1", 10, 0))
            {
                player.Send("click MenuFixWindow/btn_pet");
                Assert.Contains("label: 10/10", player.Show("PetWindow"));
                player.Send("click PetWindow/petPanel/PetBookItem");
                Assert.Contains("label: Draw pets in the store", player.ShowWith("PetDetailPopup", "label: 10/10"));
                player.Send("click PetDetailPopup/btn_close");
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

        /// <summary>
        /// J38, J48: a food item feeds the pet its value in exp; a food the hero lacks opens SourceTipsPopup, whose
        /// btn_diamondTip buys one for diamonds and whose btn_go leads to the Pet store.
        /// </summary>
        [Fact]
        public void FeedingUsesTheFoodAndNoFoodShowsItsSource()
        {
            using (var player = Enter("pet2", 10, 20, (30, 2)))
            {
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/petPanel/PetBookItem/btn_detail");
                player.ShowWith("PetWindow", "label: Wolf   Lv.1");
                player.Send("click PetWindow/petPanel/PetBookItem");
                player.Send("click PetCultivateWindow/feed1");
                WaitFor(() => (int)SavedPet("pet2")["CurExp"] == 10);
                player.Send("click PetCultivateWindow/feed2");
                Assert.Contains("label: Pet food M", player.Show("SourceTipsPopup"));
                player.Send("click SourceTipsPopup/btn_diamondTip");
                player.ShowWith("SourceTipsPopup", "label: Owned: 1");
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
                WaitFor(() => SavedPet("pet3")["PetAssistSaveArray"].ToString().Contains("\"RefineTimes\":1"));
                player.Send("click PetCultivateWindow/btn_Wash");
                player.Send("click PetCultivateWindow/page_Wash/PetAttri1/btn_choose");
                player.Send("click PetCultivateWindow/btn_wash");
                player.Show("NormalMessagePopup");
                player.Send("click NormalMessagePopup/btn_yes");
                WaitFor(() => SavedPet("pet3")["PetAssistSaveArray"].ToString().Contains("\"RefineTimes\":0"));
            }
        }

        /// <summary>J39, J42-J44: at its top star the pet ranks up; item 25 levels its skill, item 34 makes it golden, once chosen again in a reopened PetColorPopup, and item 45 reborns it.</summary>
        [Fact]
        public void ThePetRanksUpLevelsItsSkillTurnsGoldenAndIsReborn()
        {
            using (var player = Enter("pet6", 500, 0, (25, 1), (34, 1), (45, 1), (30, 5)))
            {
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/petPanel/PetBookItem/btn_detail");
                player.ShowWith("PetWindow", "label: Wolf   Lv.1");
                player.Send("click PetWindow/petPanel/PetBookItem");
                for (int i = 0; i < 5; i++)
                {
                    player.Send("click PetCultivateWindow/btn_starUp");
                }
                player.Send("click PetCultivateWindow/btn_starUp");
                player.Send("click PetRankUpPopup/btn_rankUp");
                // Rank 2 costs its own row's 20 fragments.
                Assert.Contains("label: 340/20", player.ShowWith("PetRankUpPopup", "label: Rank 1"));
                player.Send("click PetRankUpPopup/btn_close");
                player.Send("click PetCultivateWindow/btn_Skill");
                player.Send("click PetCultivateWindow/btn_levelUp");
                WaitFor(() => (int)SavedPet("pet6")["PetSkillSaveData"]["PetSkillStar"] == 1);
                player.Send("click PetCultivateWindow/btn_color");
                player.Send("click PetColorPopup/ColorPetHead");
                player.Send("click PetColorPopup/btn_close");
                player.Send("click PetCultivateWindow/btn_color");
                player.Send("click PetColorPopup/btn_color");
                player.ShowWith("ShortPopUpWindow", "label: Choose a pet first.");
                player.Send("click PetColorPopup/ColorPetHead");
                player.Send("click PetColorPopup/btn_color");
                WaitFor(() => (int)SavedPet("pet6")["ColorType"] == 1);
                player.Send("click PetCultivateWindow/btn_Level");
                player.Send("click PetCultivateWindow/feed1");
                WaitFor(() => (int)SavedPet("pet6")["CurExp"] == 10);
                player.Send("click PetCultivateWindow/btn_reborn");
                player.Send("click PetRebornPopup/btn_confirm");
                WaitFor(() => (int)SavedPet("pet6")["CurExp"] == 0);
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
                // J148: the server keeps the draw with the hero.
                Assert.True(SpinWait.SpinUntil(() => server.App.Store.FindAccount("0@pet4").Heroes.Single().Records.Exists(r => r.Contains("PetOnce")), 5000));
            }
        }

        /// <summary>J46, J47: the pet store sells for pet coins (item 22) and records it; FightWindow's btn_petEgg and btn_gift open the new hero's egg and its gift.</summary>
        [Fact]
        public void TheStoreSellsForPetCoinsAndTheEggOpens()
        {
            using (var player = Enter("pet5", 0, 0, (22, 50)))
            {
                player.Send("click FightWindow/btn_petEgg");
                player.ShowWith("PetEggPopup", "Wolf");
                player.Send("click PetEggPopup/btn_close");
                player.ShowWithout("PetEggPopup");
                player.Send("click FightWindow/btn_gift");
                player.ShowWith("PetEggPopup", "Wolf");
                player.Send("click PetEggPopup/btn_close");
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/btn_petDrawing");
                player.Send("click StoreWindow/storeGrid/PetStoreItem/btn_buy");
                Assert.Equal("petStore", server.WaitForEvent("recordStore")["PurchaseKey"].ToString());
                Assert.True(SpinWait.SpinUntil(() => server.App.Store.FindAccount("0@pet5").Heroes.Single().Records.Exists(r => r.Contains("petStore")), 5000));
            }
        }

        /// <summary>J46: a pet-store buy of the pet's fragments shows them in CommonRewardPopup, and the hero has them.</summary>
        [Fact]
        public void TheStoreBuyShowsThePetFragmentsInTheRewardPopup()
        {
            using (var player = Enter("pet7", 0, 0, (22, 50)))
            {
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/btn_petDrawing");
                player.Send("click StoreWindow/storeGrid/PetStoreItem/btn_buy");
                var listing = player.Show("CommonRewardPopup").Replace("\r", "");
                Assert.Contains("label: Wolf\n  label: x5", listing.Substring(listing.IndexOf("[CommonRewardPopup]")).Split("\n[")[0]);
                var saved = server.App.Store.FindAccount("0@pet7").Heroes.Single().Saved;
                WaitFor(() => saved["petFrag"]["PetFragData"].ToString().Contains("\"Value\":5"));
            }
        }

        /// <summary>J67: a reward tapped in CommonRewardPopup shows its details in EDCommonTipsPopup, which a tap outside it (its mask) closes.</summary>
        [Fact]
        public void TheRewardDetailsCloseOnATapOutside()
        {
            using (var player = Enter("pet8", 0, 0, (22, 50)))
            {
                player.Send("click MenuFixWindow/btn_pet");
                player.Send("click PetWindow/btn_petDrawing");
                player.Send("click StoreWindow/storeGrid/PetStoreItem/btn_buy");
                player.Send("click CommonRewardPopup/rewardPanel/RewardPetItem(Clone)");
                player.ShowWith("EDCommonTipsPopup", "label: A loyal wolf.");
                player.Send("tap EDCommonTipsPopup/mask");
                Assert.Contains("[CommonRewardPopup]", player.ShowWithout("EDCommonTipsPopup"));
            }
        }

        /// <summary>J62: with no pet, StrengthenPopup's btn_petCultvate says so, as PetWindow's btn_petCultivate does, and opens no PetCultivateWindow.</summary>
        [Fact]
        public void TheCultivateJumpWithNoPetSaysSo()
        {
            server.App.ActivityIds = new System.Collections.Generic.HashSet<int> { 20 };
            using (var player = Enter("pet9", 0, 0))
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_activity");
                player.Send("click EDActivityPopup/btn_grow");
                player.Send("click StrengthenPopup/btn_petCultvate");
                player.ShowWith("ShortPopUpWindow", "label: You have no pet yet.");
                Assert.DoesNotContain("[PetCultivateWindow]", player.ShowWithout("StrengthenPopup"));
            }
        }
    }
}

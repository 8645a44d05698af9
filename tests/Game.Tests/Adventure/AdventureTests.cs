/*
 * Sets up one adventure hero through an xUnit class fixture, changing its saved pet and adventure
 * data before any Player enters, so both tests share that record. Each test opens the adventure
 * from the castle in a Player process. It then checks the window text and polls the JSON the
 * client saves back into the hero record.
 */
using System;
using System.Threading;
using Game.Tests.Fight;
using Game.Tests.Helpers;
using GameServer;
using LitJson;
using Xunit;

namespace Game.Tests.Adventure
{
    /// <summary>A hero at stage 25 (the adventure unlocks) with 100 diamonds, pet 1 and the adventure's last event three hours ago.</summary>
    public class AdventureHero : FightHero
    {
        public AdventureHero() : base("adv1", 25, 100)
        {
            // The pet list is kept as a JSON string inside the saved object, so it is parsed,
            // edited and written back with ToJson; editing the parsed copy alone would leave the
            // record unchanged.
            var pets = JsonMapper.ToObject(Record.Saved["petData"]["PetData"].ToString());
            for (int i = 0; i < pets.Count; i++)
            {
                // Only the pet with PetId 1 is changed; if the list has no such pet, the loop
                // changes nothing.
                if ((int)pets[i]["PetId"] == 1)
                {
                    pets[i]["CurrentStar"] = 1;
                }
            }
            Record.Saved["petData"]["PetData"] = pets.ToJson();
            // LastEventTicks is set three hours before the local clock, which gives the three
            // trader events the first test expects.
            Record.Saved["adventureData"] = GameSession.Obj("AdventureData", "{\"CachedEventList\":[],\"LastEventTicks\":" + DateTime.Now.AddHours(-3).Ticks + "}");
        }
    }

    public class AdventureTests : IClassFixture<AdventureHero>
    {
        private readonly AdventureHero hero;

        public AdventureTests(AdventureHero hero)
        {
            this.hero = hero;
        }

        private PlayerProcess OpenAdventure()
        {
            var player = hero.Enter();
            player.Send("click MenuFixWindow/btn_castle");
            player.Send("click CastleWindow/btn_adventure");
            return player;
        }

        /// <summary>
        /// Parses the stored string again on each call, so a polling loop sees the latest save
        /// rather than a cached copy.
        /// </summary>
        private JsonData Saved(string key, string field)
        {
            return JsonMapper.ToObject(hero.Record.Saved[key][field].ToString());
        }

        /// <summary>
        /// J169: the three hours brought three trader events; robbing one shows its reward and opens the next; paying takes
        /// 50 diamonds; the events left are saved ("adventureData").
        /// </summary>
        [Fact]
        public void TraderEventsAreRobbedOrPaidAndTheNextOneOpens()
        {
            using (var player = OpenAdventure())
            {
                player.ShowWith("AdventureWindow", "Events waiting: 3");
                player.Send("click AdventureWindow/event_1/btn_event");
                player.ShowWith("AdvBusinessPopup", "btn_rob");
                player.Send("click AdvBusinessPopup/btn_rob");
                player.Show("CommonRewardPopup");
                player.ShowWith("AdventureWindow", "Events waiting: 2");
                // The client saves asynchronously, so this polls for up to 20 seconds: three
                // events, minus the robbed one, leaves two.
                Assert.True(SpinWait.SpinUntil(() => Saved("adventureData", "AdventureData")["CachedEventList"].Count == 2, 20000));
                player.Send("click AdvBusinessPopup/btn_pay");
                // Paying starts from 100 diamonds, so at most 90 left shows the cost was taken,
                // and one cached event remains.
                Assert.True(SpinWait.SpinUntil(() => (int)hero.Common["Diamond"] <= 90 && Saved("adventureData", "AdventureData")["CachedEventList"].Count == 1, 20000));
            }
        }

        /// <summary>J170: a totem slot lists the free pet; placing it saves "totemData" and the totem view shows it in its slot.</summary>
        [Fact]
        public void APetPlacedInATotemSlotIsSavedAndShown()
        {
            using (var player = OpenAdventure())
            {
                player.ShowWith("AdventureWindow", "Totem of Life");
                player.Send("click AdventureWindow/totem_1/btn_slot0");
                player.ShowWith("AdvChangePetPopup", "Place");
                player.Send("click AdvChangePetPopup/btn_loadOrUnload");
                player.ShowWith("AdvChangePetPopup", "Remove");
                // The first totem's first PetIdList entry becomes pet 1 once the placement reaches
                // the server.
                Assert.True(SpinWait.SpinUntil(() => (int)Saved("totemData", "TotemData")[0]["PetIdList"][0] == 1, 20000));
                player.Send("click AdvChangePetPopup/btn_close");
                player.Send("click AdventureWindow/btn_totem");
                player.ShowWith("AdvCheckTotemPopup", "Totem of Might");
            }
        }
    }
}

using System;
using System.Linq;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Fight;
using GameServer;
using LitJson;
using Xunit;

namespace Game.Tests.Genius
{
    /// <summary>
    /// J50-J58: skills, geniuses and the hero's class. One Mage, put before each run on the server as the test needs it
    /// (stage, level, honour, skills, geniuses, class progress); a new device then enters with the server's data.
    /// </summary>
    public class GeniusSkillUpgradeTests : IClassFixture<GeniusSkillUpgradeTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("gen", 30)
            {
            }
        }

        private readonly Hero hero;

        public GeniusSkillUpgradeTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// Puts the hero at stage 30 and level 45 with 100 honour and 500000 gold, Mage skill 1 unequipped and skill 2 in
        /// slot 2, Plunder (level 1, 50 fragments) in genius slot 1 and Master unequipped (or the geniuses given), and the
        /// class progress given.
        /// </summary>
        private PlayerProcess Enter(string upgrade = "{\"CurrentLevel\":0,\"OnReborn\":false,\"TaskIDList\":[1,2],\"TaskValueList\":[0,0]}",
            int totalHonour = 100, int stage = 30, string geniuses = "[{\"ID\":1,\"CurLevel\":1,\"IsEquiped\":true},{\"ID\":4,\"CurLevel\":1,\"IsEquiped\":false}]")
        {
            hero.WaitForLastRun();
            var common = hero.Common;
            common["CurMaxStage"] = stage;
            common["CurLevel"] = 45;
            common["CurrentHonour"] = 100;
            common["TotalHonour"] = totalHonour;
            common["Gold"] = 500000.0;
            common["Diamond"] = 1000;
            var saved = hero.Record.Saved;
            saved["gameStatisticData"] = GameSession.Obj("GameStatisticData", "{\"MaxStage\":" + stage + "}");
            saved["heroSkillData"] = GameSession.Obj("SkillData", "[{\"ID\":401,\"CurrentLevel\":1,\"IsSelect\":false},{\"ID\":402,\"CurrentLevel\":1,\"IsSelect\":true}]",
                "SkillSlotData", "[{\"SlotID\":2,\"SkillID\":402}]");
            saved["heroGeniusData"] = GameSession.Obj("GeniusData", geniuses,
                "GeniusSlotData", "[{\"SlotID\":1,\"GeniusID\":1}]", "GeniusFragData", "[{\"GeniusID\":1,\"CurNum\":50}]", "GeniusChestData", "[]");
            saved["upgradeData"] = GameSession.Obj("UpgradeData", upgrade);
            return hero.Enter();
        }

        private void Until(Func<JsonData> saved, Func<JsonData, bool> holds)
        {
            Assert.True(SpinWait.SpinUntil(() => holds(saved()), 10000), "the server's store does not hold it: " + saved().ToJson());
        }

        /// <summary>J54: MenuFixWindow btn_skill; an empty slot's ChooseSkillPopup equips the skill, btn_upgrade pays honour for a level.</summary>
        [Fact]
        public void ASkillIsChosenIntoASlotAndLevelledWithHonour()
        {
            using (var player = Enter())
            {
                player.Send("click MenuFixWindow/btn_skill");
                Assert.Contains("label: 100", player.ShowWith("SkillWindow", "btn_selectSkill"));
                player.Send("click SkillWindow/skill1/btn_selectSkill");
                player.ShowWith("ChooseSkillPopup", "label: Mage Skill 1  Lv1");
                player.Send("click ChooseSkillPopup/btn_choose");
                player.ShowWith("SkillWindow", "label: Mage Skill 1  Lv1");
                player.Send("click SkillWindow/skill1/btn_upgrade");
                Assert.Contains("label: 80", player.ShowWith("SkillWindow", "label: Mage Skill 1  Lv2"));
                Until(() => hero.Record.Saved["heroSkillData"], s => s["SkillData"].ToString().Contains("{\"ID\":401,\"CurrentLevel\":2,\"IsSelect\":true}")
                    && s["SkillSlotData"].ToString().Contains("{\"SlotID\":1,\"SkillID\":401}"));
            }
        }

        /// <summary>
        /// J55: SkillWindow btn_unlock lists the skills the hero lacks; a skill whose honour the hero has not earned stays
        /// locked (its mask takes the touch), a free one is unlocked and leaves the list.
        /// </summary>
        [Fact]
        public void ASkillIsUnlockedOnlyWithItsHonour()
        {
            using (var player = Enter(totalHonour: 50))
            {
                player.Send("click MenuFixWindow/btn_skill");
                player.Send("click SkillWindow/btn_unlock");
                var popup = player.ShowWith("UnlockSkillPopup", "label: Mage Skill 4");
                Assert.Contains("label: Mage Skill 3\n  label: Deals damage to the enemies in front.\n  label: Honour Lv1 (50/100)\n  label: Mage Skill 4", popup.Replace("\r", ""));
                player.Send("click UnlockSkillPopup/UnlockSkillItem1/btn_unlock");
                player.Send("click UnlockSkillPopup/UnlockSkillItem0/btn_unlock");
                Assert.True(SpinWait.SpinUntil(() => !player.Show("UnlockSkillPopup").Contains("Mage Skill 3"), 10000));
                Assert.Contains("label: Mage Skill 4", player.Show("UnlockSkillPopup"));
                Until(() => hero.Record.Saved["heroSkillData"], s => s["SkillData"].ToString().Contains("\"ID\":403"));
                Assert.DoesNotContain("\"ID\":404", hero.Record.Saved["heroSkillData"]["SkillData"].ToString());
            }
        }

        /// <summary>
        /// J50 and J51: the castle's btn_genius opens GeniusWindow; a slot's btn_upgrade spends fragments for a level,
        /// GeniusDetailPopup unequips it, ChooseGeniusPopup equips a genius into the empty slot, and btn_getGenius opens
        /// StoreWindow.
        /// </summary>
        [Fact]
        public void GeniusSlotsAreLevelledEmptiedAndFilled()
        {
            using (var player = Enter())
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_genius");
                Assert.Contains("label: 50/10", player.ShowWith("GeniusWindow", "label: Plunder  1 level"));
                player.Send("click GeniusWindow/genius1/btn_upgrade");
                Assert.Contains("label: 40/20", player.ShowWith("GeniusWindow", "label: Plunder  2 level"));
                player.Send("click GeniusWindow/genius1/geIcon");
                player.ShowWith("GeniusDetailPopup", "label: Plunder  2 level");
                player.Send("click GeniusDetailPopup/btn_unequip");
                Assert.DoesNotContain("Plunder", player.ShowWithout("GeniusDetailPopup"));
                player.Send("click GeniusWindow/genius1/btn_selectGenius");
                player.ShowWith("ChooseGeniusPopup", "label: Master  1 level");
                player.Send("click ChooseGeniusPopup/ChangeGeniusItem1/btn_choose");
                player.ShowWith("GeniusWindow", "label: Master  1 level");
                Until(() => hero.Record.Saved["heroGeniusData"], g => g["GeniusSlotData"].ToString() == "[{\"SlotID\":1,\"GeniusID\":4}]"
                    && g["GeniusData"].ToString().Contains("{\"ID\":1,\"CurLevel\":2"));
                player.Send("click GeniusWindow/btn_getGenius");
                player.Show("StoreWindow");
            }
        }

        /// <summary>
        /// J52 and J53: GeniusWindow btn_allGenius lists every genius in the handbook, whose btn_back returns to
        /// GeniusWindow; a genius there opens GeniusGeneratePopup with its sources, whose btn_generate levels it and whose
        /// stage source opens BigMapWindow.
        /// </summary>
        [Fact]
        public void TheHandbookListsTheGeniusesAndTheirSources()
        {
            using (var player = Enter())
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_genius");
                player.Send("click GeniusWindow/btn_allGenius");
                var book = player.ShowWith("GeniusHandBookWindow", "label: Champion");
                foreach (var name in new[] { "Plunder", "Master", "Magic guard", "Iron guard", "Greed" })
                {
                    Assert.Contains("label: " + name + "\n", book.Replace("\r", ""));
                }
                player.Send("click GeniusHandBookWindow/GeniusBookItem");
                var popup = player.ShowWith("GeniusGeneratePopup", "label: Drops in Forest 1");
                Assert.Contains("label: Genius store", popup);
                player.Send("click GeniusGeneratePopup/btn_generate");
                player.ShowWith("GeniusGeneratePopup", "label: Plunder  2 level");
                player.Send("click GeniusGeneratePopup/btn_close");
                player.ShowWithout("GeniusGeneratePopup");
                player.Send("click GeniusHandBookWindow/btn_back");
                player.Show("GeniusWindow");
                player.Send("click GeniusWindow/btn_allGenius");
                player.Send("click GeniusHandBookWindow/GeniusBookItem");
                player.Send("click GeniusGeneratePopup/btn_go");
                player.Show("BigMapWindow");
            }
        }

        /// <summary>
        /// J53: with no genius owned, the handbook's first genius is Plunder and its 50 fragments; GeniusGeneratePopup's
        /// btn_generate unlocks it for the unlock step's 10 fragments, and the server keeps the 40 left.
        /// </summary>
        [Fact]
        public void UnlockingAGeniusTakesItsFragments()
        {
            using (var player = Enter(geniuses: "[]"))
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_genius");
                player.Send("click GeniusWindow/btn_allGenius");
                player.ShowWith("GeniusHandBookWindow", "label: Plunder");
                player.Send("click GeniusHandBookWindow/GeniusBookItem");
                Assert.Contains("label: 50/10", player.ShowWith("GeniusGeneratePopup", "label: Unlock"));
                player.Send("click GeniusGeneratePopup/btn_generate");
                Assert.Contains("label: 40/10", player.ShowWith("GeniusGeneratePopup", "label: Plunder  1 level"));
                Until(() => hero.Record.Saved["heroGeniusData"], g => g["GeniusFragData"].ToString().Contains("{\"GeniusID\":1,\"CurNum\":40}")
                    && g["GeniusData"].ToString().Contains("{\"ID\":1,\"CurLevel\":1"));
            }
        }

        /// <summary>
        /// J51: while a boss fight runs (the last stage's boss holds out for a while), ChooseGeniusPopup refuses to put a
        /// genius into a slot: the code's message shows and the slots stay as they were.
        /// </summary>
        [Fact]
        public void EquippingAGeniusDuringABossFightIsRefused()
        {
            using (var player = Enter(stage: 124))
            {
                player.Send("click FightWindow/btn_challenge");
                player.Show("BossShowPopup");
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_genius");
                player.Send("click GeniusWindow/genius2/btn_selectGenius");
                player.ShowWith("ChooseGeniusPopup", "label: Master  1 level");
                player.Send("click ChooseGeniusPopup/ChangeGeniusItem0/btn_choose");
                player.ShowWith("ShortPopUpWindow", "Geniuses cannot be changed during a boss fight.");
                Assert.Equal("[{\"SlotID\":1,\"GeniusID\":1}]", hero.Record.Saved["heroGeniusData"]["GeniusSlotData"].ToString());
            }
        }

        /// <summary>J56: with a task unfinished UpgradeWindow's btn_upgrade does nothing; the stage task's btn_go leads to FightWindow.</summary>
        [Fact]
        public void AnUpgradeWithATaskUnfinishedDoesNotUpgrade()
        {
            using (var player = Enter("{\"CurrentLevel\":0,\"OnReborn\":false,\"TaskIDList\":[1,2],\"TaskValueList\":[20,3]}"))
            {
                player.Send("click MenuFixWindow/btn_upgrade");
                Assert.Contains("label: 3/10", player.ShowWith("UpgradeWindow", "label: Finish every task to upgrade the class."));
                player.Send("click UpgradeWindow/btn_upgrade");
                player.Send("click UpgradeWindow/UpgradeTaskItem1/btn_go");
                Assert.DoesNotContain("[UpgradeRewardPopup]", player.Show("FightWindow"));
                Assert.Contains("\"CurrentLevel\":0", hero.Record.Saved["upgradeData"]["UpgradeData"].ToString());
            }
        }

        /// <summary>J56 and J57: with its tasks done, btn_upgrade raises the class; UpgradeRewardPopup shows the new class, limits, pet slots and skill.</summary>
        [Fact]
        public void AnUpgradeShowsTheNewClassAndItsRewards()
        {
            using (var player = Enter("{\"CurrentLevel\":0,\"OnReborn\":false,\"TaskIDList\":[1,2],\"TaskValueList\":[20,10]}"))
            {
                player.Send("click MenuFixWindow/btn_upgrade");
                player.Send("click UpgradeWindow/btn_upgrade");
                var popup = player.ShowWith("UpgradeRewardPopup", "label: Veteran");
                Assert.Contains("label: 60\n  label: 80\n  label: 1\n  label: 2\n  label: Mage Skill 2", popup.Replace("\r", ""));
                Assert.Contains("label: Finish every task to be reborn.", popup);
                Until(() => hero.Record.Saved["upgradeData"], u => u["UpgradeData"].ToString().Contains("\"CurrentLevel\":1"));
            }
        }

        /// <summary>
        /// J56-J58: RevivalRulePopup tells the reborn rules; the reborn turns the gold into diamonds and puts the hero back
        /// on stage 1, RebornPopup shows the genius it gave.
        /// </summary>
        [Fact]
        public void ARebornTurnsGoldIntoDiamondsAndStartsAgain()
        {
            using (var player = Enter("{\"CurrentLevel\":1,\"OnReborn\":false,\"TaskIDList\":[3,4],\"TaskValueList\":[40,500]}"))
            {
                player.Send("click MenuFixWindow/btn_upgrade");
                player.Send("click UpgradeWindow/btn_rebornDetail");
                player.ShowWith("RevivalRulePopup", "label: Reborn turns gold into diamonds");
                player.Send("click RevivalRulePopup/btn_close");
                player.ShowWithout("RevivalRulePopup");
                player.Send("click UpgradeWindow/btn_upgrade");
                Assert.Contains("label: x1", player.ShowWith("RebornPopup", "label: Master"));
                Until(() => hero.Record.Saved["heroCommonData"], c => (int)c["Diamond"] == 1050 && (int)c["CurMaxStage"] == 1);
            }
        }
    }
}

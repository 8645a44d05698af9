using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Game.Tests.Helpers;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rest
{
    /// <summary>Jobs whose methods no screen calls, run in the game running in this process with a new hero.</summary>
    [Collection("Game in this process")]
    public class InProcessTests : IClassFixture<NewHeroInProcess>
    {
        private readonly NewHeroInProcess hero;
        private readonly GameInProcess game;

        public InProcessTests(NewHeroInProcess hero)
        {
            this.hero = hero;
            game = hero.Game;
        }

        private static AudioSource Music(string name)
        {
            return GameObject.Find("BGMManager/" + name).GetComponent<AudioSource>();
        }

        /// <summary>
        /// J162: ChangeLanguage to another language makes every UILocalLabel (the guide step's) take its row's text again;
        /// to the language already set it does nothing.
        /// </summary>
        [Fact]
        public void ChangeLanguageRelabelsTheLocalLabels()
        {
            game.Click("MenuFixWindow/btn_castle");
            game.RunUntil(() => PlayerHost.FindUI("GuiderPanel/label_tips") != null);
            game.RunFor(0.2f);
            var label = PlayerHost.FindUI("GuiderPanel/label_tips").GetComponent<UILabel>();
            label.text = "";
            LocalizationHelper.Instance.ChangeLanguage(Language.Chinese);
            Assert.Equal("", label.text);
            LocalizationHelper.Instance.ChangeLanguage(Language.English);
            Assert.Equal("Welcome to your castle! Its buildings open as you clear stages.", label.text);
            LocalizationHelper.Instance.ChangeLanguage(Language.Chinese);
        }

        /// <summary>J165: the pre-game music plays at the login, the normal one once the stage starts; every source keeps the saved volume.</summary>
        [Fact]
        public void TheMusicFollowsTheGameAndKeepsTheSavedVolume()
        {
            Assert.True(hero.PreBgmAtLogin);
            Assert.True(Music("BGM2").isPlaying);
            Assert.False(Music("Pre_BGM").isPlaying);
            foreach (var name in new[] { "Pre_BGM", "BGM1", "BGM2", "BGM3", "BossFight1", "BossFight2", "BossFight3", "WinBGM" })
            {
                Assert.Equal(0.5f, Music(name).volume);
            }
        }

        /// <summary>J171: Refresh recomputes every flag and raises each group's key; the castle's badges follow the flags.</summary>
        [Fact]
        public void RefreshRaisesEachGroupAndTheCastleBadgesFollow()
        {
            var keys = new List<string>();
            NewLogicManager.NewLogicEventHandler handler = key => keys.Add(key);
            NewLogicManager.Instance.AddEventListener(handler);
            NewLogicManager.Instance.Refresh();
            NewLogicManager.Instance.RemoveEventListener(handler);
            foreach (var key in new[] { "NewEquipDataChange", "NewSkillLogicDataChange", "NewTaskGet", "NewCard", "NewBigMapChest", "NewGuild", "UpdateActivityNew" })
            {
                Assert.Contains(key, keys);
            }
            game.Click("MenuFixWindow/btn_castle");
            Assert.Equal(NewLogicManager.Instance.HasNewHappySeven, PlayerHost.FindUI("CastleWindow/btn_sevenDay/haveNew") != null);
            Assert.Equal(NewLogicManager.Instance.HasNewChestInBigMap, PlayerHost.FindUI("CastleWindow/btn_map/haveNew") != null);
        }

        /// <summary>
        /// J172: a listener on the "Stage" channel gets the kills the fight casts (CastEvent), and the daily task that counts
        /// kills (EDTaskManager, a listener of the same channel) moves on.
        /// </summary>
        [Fact]
        public void TheFightsEventsReachTheListenersOfTheirChannel()
        {
            var kills = 0;
            MessageDelegate listener = (key, hash) =>
            {
                if (key == "NormalMonsterKill")
                {
                    kills++;
                }
            };
            MessageManager.Instance.AddListener(listener, "Stage");
            var task = EDTaskManager.Instance.CurrentDailyTaskInfo.Find(t => t.ID == 1);
            int before = task.CurrentValue;
            game.Click("MenuFixWindow/btn_fight");
            game.RunUntil(() => kills > 0);
            MessageManager.Instance.RemoveListener(listener, "Stage");
            Assert.True(task.CurrentValue > before);
        }
    

        /// <summary>
        /// J168: TaskWindow (JumpHelper.JumpTo) lists the daily tasks and the achievements; after a fast fight the daily task
        /// that counts them is claimed with its row's btn_Get (EDTaskManager.ReceiveTask: its liveness, then the finished mark),
        /// and an open task's btn_go jumps to its window.
        /// </summary>
        [Fact]
        public void TheTaskRowsClaimTheirRewardAndJump()
        {
            JumpHelper.JumpTo("TaskWindow");
            game.RunUntil(() => PlayerHost.FindUI("TaskWindow/dailyPanel") != null);
            Assert.Contains("label: Explorer", PlayerHost.Show());
            OfflineBonusManager.Instance.GetFastFightBonus();
            var fastFight = EDTaskManager.Instance.CurrentDailyTaskInfo.Find(t => t.ID == 3);
            var rows = PlayerHost.FindUI("TaskWindow/dailyPanel").GetComponentsInChildren<DailyTaskItem>();
            var row = System.Array.Find(rows, r => r.GetComponentInChildren<UILabel>().text == fastFight.LocalName);
            row.transform.Find("btn_Get").gameObject.SendMessage("OnClick");
            game.RunUntil(() => fastFight.IsReceived);
            Assert.Contains("label: Liveness: 20", PlayerHost.Show());
            Assert.True(row.transform.Find("bg_finish").gameObject.activeSelf);
            var open = System.Array.Find(rows, r => r.transform.Find("btn_go").gameObject.activeSelf);
            open.transform.Find("btn_go").gameObject.SendMessage("OnClick");
            game.RunUntil(() => PlayerHost.FindUI("FightWindow") != null && PlayerHost.FindUI("TaskWindow") == null);
        }
    

        /// <summary>
        /// J163: an obscured value edited in memory (the plain copy a scanner finds) is caught when next read; the scene's
        /// detector calls CheatDeteManager, which blocks the game (its "ObscuredCheating" report waits in the throttled
        /// cache, which the block then drops).
        /// </summary>
        [Fact]
        public void AnObscuredValueEditedInMemoryBlocksTheGame()
        {
            var curHero = User.Me.CurHero;
            var diamond = typeof(HeroInfo).GetField("diamond", BindingFlags.Instance | BindingFlags.NonPublic);
            object value = diamond.GetValue(curHero);
            typeof(ObscuredInt).GetField("fakeValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(value, 99999);
            diamond.SetValue(curHero, value);
            try
            {
                Assert.NotEqual(99999, (int)curHero.Diamond);
                Assert.True(GameManager.BlockGame);
            }
            finally
            {
                GameManager.BlockGame = false;
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Start;
using LitJson;
using Xunit;

namespace Game.Tests.Stage
{
    /// <summary>J115: a boss challenge and the stage it leaves the hero on. One hero, put on its stage through the server.</summary>
    public class BossTests : IClassFixture<BossTests.Hero>
    {
        public sealed class Hero : IDisposable
        {
            public readonly ServerHost Server = new ServerHost();

            public Hero()
            {
                StartSteps.NewHeroOnServer(Server, "boss", "Boss");
            }

            /// <summary>The hero's common data as the server keeps it (its farthest stage: CurMaxStage).</summary>
            public JsonData Common
            {
                get { return Server.App.Store.FindAccount("0@boss").Heroes.Single().Saved["heroCommonData"]; }
            }

            public void Dispose()
            {
                Server.Dispose();
            }
        }

        private readonly Hero hero;

        public BossTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>The stage rows of the local data, by ascending ID.</summary>
        private static JsonData[] Stages(out JsonData monsters, [CallerFilePath] string source = "")
        {
            var data = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Path.GetDirectoryName(source), "..", "..", "..", "AssetBundles", "localdata", "localdata.prefab.json")))["components"][0]["fields"];
            monsters = data["MonsterDataList"];
            return data["StageDataList"].Cast<JsonData>().OrderBy(s => (int)s["ID"]).ToArray();
        }

        /// <summary>Puts the hero on the stage on the server; a new device then enters with the server's data.</summary>
        private PlayerProcess EnterAt(JsonData stage)
        {
            hero.Common["CurMaxStage"] = (int)stage["ID"];
            var player = new PlayerProcess(hero.Server.Url, "boss");
            Assert.Contains("label: " + stage["Name"], StartSteps.EnterWithFirstHero(player));
            return player;
        }

        /// <summary>
        /// The next-boss icon lists the first stage's boss in ChallengeBossPopup; btn_challenge brings the boss (BossShowPopup),
        /// and the win moves FightWindow to the next stage, which the server keeps.
        /// </summary>
        [Fact]
        public void ABeatenBossOpensTheNextStage()
        {
            JsonData monsters;
            var stages = Stages(out monsters);
            // The icon names the first stage from here whose icon is a "BOSS" one.
            var bossStage = stages.First(s => s["BossIconName"].ToString().Contains("BOSS"));
            var boss = monsters.Cast<JsonData>().First(m => (int)m["ID"] == (int)bossStage["BossId"]);
            using (var player = EnterAt(stages[0]))
            {
                player.Send("click FightWindow/nextBossIcon");
                var popup = player.ShowWith("ChallengeBossPopup", "label: " + bossStage["Name"]);
                Assert.Contains("label: " + boss["Name"], popup);
                player.Send("click ChallengeBossPopup/btn_challenge");
                player.Show("BossShowPopup");
                player.ShowWith("FightWindow", "label: " + stages[1]["Name"]);
                Assert.True(SpinWait.SpinUntil(() => hero.Common["CurMaxStage"].ToString() == stages[1]["ID"].ToString(), 5000));
            }
        }

        /// <summary>J27: a tap on ChallengeBossPopup's mask (a popup that space-closes) closes it, as btn_close does.</summary>
        [Fact]
        public void ATapOutsideClosesTheChallengePopup()
        {
            JsonData monsters;
            using (var player = EnterAt(Stages(out monsters)[0]))
            {
                player.Send("click FightWindow/nextBossIcon");
                player.Show("ChallengeBossPopup");
                player.Send("tap ChallengeBossPopup/mask");
                Assert.Contains("[FightWindow]", player.ShowWithout("ChallengeBossPopup"));
            }
        }

        /// <summary>On the last stage a level-1 hero is too weak for the boss: BossFailTipsPopup shows and the hero stays there.</summary>
        [Fact]
        public void AHeroTooWeakLosesAndStays()
        {
            JsonData monsters;
            var last = Stages(out monsters).Last();
            hero.Common["CurLevel"] = 1;
            using (var player = EnterAt(last))
            {
                player.Send("click FightWindow/btn_challenge");
                player.Show("BossFailTipsPopup", 40);
                Assert.Contains("label: " + last["Name"], player.Show("FightWindow"));
                Assert.Equal(last["ID"].ToString(), hero.Common["CurMaxStage"].ToString());
            }
        }
    }
}

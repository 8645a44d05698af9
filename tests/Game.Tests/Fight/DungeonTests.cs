using System.Threading;
using LitJson;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J122: the dungeon of a hero at stage 11 (the first dungeon opens beyond stage 10), from the castle's btn_dungeon.</summary>
    public class DungeonTests : IClassFixture<DungeonTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("dungeon", 11)
            {
            }
        }

        private readonly Hero hero;

        public DungeonTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// DungeonWindow lists the dungeon with no level cleared; DungeonDetailWindow's btn_challenge brings its first boss, and the
        /// win leaves the server the next level (PassStageId 2) and the dungeon's artifact.
        /// </summary>
        [Fact]
        public void ABeatenDungeonBossMovesTheProgressAndUnlocksTheArtifact()
        {
            hero.WaitForLastRun();
            hero.Record.Saved["heroDungeonData"] = JsonMapper.ToObject("[{\"DungeonId\":1,\"PassStageId\":1}]");
            using (var player = hero.Enter())
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Show("CastleWindow");
                player.Send("click CastleWindow/btn_dungeon");
                Assert.Contains("label: 0/5", player.ShowWith("DungeonWindow", "label: Goblin Cave"));
                player.Send("click DungeonWindow/dungeon_1/btn_enter");
                player.ShowWith("DungeonDetailWindow", "label: Goblin King Lv10");
                player.Send("click DungeonDetailWindow/btn_challenge");
                player.Show("BossShowPopup");
                Assert.True(SpinWait.SpinUntil(() => hero.Record.Saved.ContainsKey("heroDungeonData")
                    && (int)hero.Record.Saved["heroDungeonData"][0]["PassStageId"] == 2, 60000));
                Assert.True(SpinWait.SpinUntil(() => hero.Record.Saved["heroArtifactData"].Count > 0, 5000));
                Assert.Equal(1, (int)hero.Record.Saved["heroArtifactData"][0]["ArtifactId"]);
            }
        }

        /// <summary>
        /// The second level's boss (a Demon Lord) beats the hero: the stage goes on (FightWindow's stage title again),
        /// and the server keeps the dungeon at that level (PassStageId 2).
        /// </summary>
        [Fact]
        public void ALostDungeonBossKeepsTheProgress()
        {
            hero.WaitForLastRun();
            hero.Record.Saved["heroDungeonData"] = JsonMapper.ToObject("[{\"DungeonId\":1,\"PassStageId\":2}]");
            using (var player = hero.Enter())
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Show("CastleWindow");
                player.Send("click CastleWindow/btn_dungeon");
                player.ShowWith("DungeonWindow", "label: 1/5");
                player.Send("click DungeonWindow/dungeon_1/btn_enter");
                player.ShowWith("DungeonDetailWindow", "label: Demon Lord 13 Lv20");
                player.Send("click DungeonDetailWindow/btn_challenge");
                player.Show("BossShowPopup");
                player.ShowWith("FightWindow", "label: Forest 11", 60);
                Assert.Equal("[{\"DungeonId\":1,\"PassStageId\":2}]", hero.Record.Saved["heroDungeonData"].ToJson());
            }
        }
    }
}

/*
 * Checks that xlua.hotfix, run in the shared Lua state, replaces GeniusInfo.GetTotalFragNum on an
 * existing instance, and then removes the patch.
 */
using IxdeZo.Data;
using Xunit;

namespace Game.Tests.Lua
{
    [Collection("Game in this process")]
    public class HotfixTests
    {
        /// <summary>J161: xlua.hotfix replaces GeniusInfo.GetTotalFragNum with a Lua function until it is set back to nil.</summary>
        [Fact]
        public void GeniusInfoMemberIsAnsweredByTheLuaHotfix()
        {
            var genius = new GeniusInfo(new GeniusData { ID = 12, NameType = "Plunder", GeniusOccupationType = "All", SourcesString = "Stage" });
            GameLua.Env.DoString("xlua.hotfix(CS.IxdeZo.Data.GeniusInfo, 'GetTotalFragNum', function(self) return self.Id * 10 end)");
            try
            {
                // The ID 12 given to the data is read back as self.Id, so the Lua body returns 12
                // * 10 = 120.
                Assert.Equal(120, genius.GetTotalFragNum());
            }
            finally
            {
                // Setting the hotfix to nil in finally restores the C# method even when the
                // assertion fails.
                GameLua.Env.DoString("xlua.hotfix(CS.IxdeZo.Data.GeniusInfo, 'GetTotalFragNum', nil)");
            }
        }
    }
}

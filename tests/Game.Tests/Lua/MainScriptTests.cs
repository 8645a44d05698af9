/*
 * Runs the game's Lua entry script through LuaBehavManager and checks the LuaData table it
 * defines. RunLua must leave each LuaData function reachable by path, and ReloadLuaScripts must
 * rebuild the table after it has been cleared.
 */
using IxdeZo.Lua;
using Xunit;

namespace Game.Tests.Lua
{
    [Collection("Game in this process")]
    public class MainScriptTests
    {
        /// <summary>J155/J158: RunLua requires Main through the "lua" bundle; LuaDataManager's functions are there.</summary>
        [Fact]
        public void RunLuaLoadsMainFromTheBundle()
        {
            MonoSingleton<LuaBehavManager>.Instance.RunLua();
            var global = GameLua.Env.Global;
            foreach (var name in new[] { "Init", "Save", "Load", "Refresh", "Reset" })
            {
                // Each name must resolve to a function that converts to DataVoidDelegate, or the
                // NotNull check fails.
                Assert.NotNull(global.GetInPath<LuaDataManager.DataVoidDelegate>("LuaData." + name));
            }
            Assert.NotNull(global.GetInPath<LuaDataManager.DataStringDelegate>("LuaData.LoadFromServer"));
            // Passing an empty JSON object runs LoadLuaDataFromServer without any server data.
            Singleton<LuaDataManager>.Instance.LoadLuaDataFromServer("{}");
        }

        /// <summary>J156: ReloadLuaScripts calls ReloadAll, which runs Main from the bundle again.</summary>
        [Fact]
        public void ReloadLuaScriptsRunsMainAgain()
        {
            var manager = MonoSingleton<LuaBehavManager>.Instance;
            manager.RunLua();
            // Clearing the global first means the later NotNull can only pass if the reload itself
            // defined LuaData again.
            GameLua.Env.DoString("LuaData = nil");
            Assert.Null(GameLua.Env.Global.GetInPath<LuaDataManager.DataVoidDelegate>("LuaData.Init"));
            manager.ReloadLuaScripts();
            Assert.NotNull(GameLua.Env.Global.GetInPath<LuaDataManager.DataVoidDelegate>("LuaData.Init"));
        }
    }
}

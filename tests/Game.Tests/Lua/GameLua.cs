// Test helper: the game's shared Lua state (LuaBehavManager.SharedLuaEnv) and calls of Lua functions written in a test.
using IxdeZo.Lua;
using XLua;

namespace Game.Tests.Lua
{
    internal static class GameLua
    {
        public static LuaEnv Env
        {
            get { return MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv; }
        }

        /// <summary>Evaluates a Lua function expression and calls it with args; its results.</summary>
        public static object[] Call(string function, params object[] args)
        {
            var f = (LuaFunction)Env.DoString("return " + function, "test")[0];
            return f.Call(args);
        }
    }
}

/*
 * Passes a Hashtable, an ObscuredInt and a JsonData into one Lua function and checks the nine
 * values it returns, all read through extension methods called with ':'.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using Xunit;

namespace Game.Tests.Lua
{
    [Collection("Game in this process")]
    public class LuaCallExtensionTests
    {
        /// <summary>J159: Lua reads a Hashtable, an ObscuredInt and a JsonData through LuaCallExtension, called with ':'.</summary>
        [Fact]
        public void LuaReadsHashtableObscuredIntAndJson()
        {
            var hash = new Hashtable { { "stage", 7 } };
            ObscuredInt gold = 250;
            var json = JsonMapper.ToObject("{\"name\":\"Bob\",\"rate\":1.5,\"level\":12,\"vip\":true}");
            var r = GameLua.Call(@"function(hash, gold, json)
                local more = gold:ToNewObscuredInt(gold:ToInt() + 50)
                return hash:TryGetValue('stage'), hash:TryGetValue('boss'), gold:ToInt(), more:ToInt(),
                    json:GetString('name'), json:GetFloat('rate'), json:GetInt('level'), json:GetBoolean('vip'), pcall(json.GetBoolean, json, 'level')
            end", hash, gold, json);
            // A pcall returning false means GetBoolean raised an error on the integer 'level'. The
            // slice r[..9] leaves out the error message that comes after that false. Lua integers
            // return as long and 'rate' returns as double. The missing 'boss' key returns null.
            Assert.Equal(new object[] { 7L, null, 250L, 300L, "Bob", 1.5, 12L, true, false }, r[..9]);
        }
    }
}

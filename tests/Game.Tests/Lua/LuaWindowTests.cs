using System.Collections;
using FensaVel.UI;
using IxdeZo.Lua;
using UnityEngine;
using Xunit;

namespace Game.Tests.Lua
{
    [Collection("Game in this process")]
    public class LuaWindowTests
    {
        /// <summary>
        /// J157: MMUIManager opens, updates, closes and destroys a window carrying UILuaBehavior (no view holds one: the test
        /// makes the window InitWindow would make from it), which calls its Lua table; a LuaWithMono added from Lua runs its
        /// Lua update. After ReloadLuaScripts the window fetches the table's functions again on its next open.
        /// </summary>
        [Fact]
        public void LuaWindowCallsItsTable()
        {
            MonoSingleton<LuaBehavManager>.Instance.RunLua();
            GameLua.Env.DoString(@"
                LuaTestWindow = { calls = '', updates = 0, monoUpdates = 0 }
                local function log(s) LuaTestWindow.calls = LuaTestWindow.calls .. s .. ';' end
                function LuaTestWindow.OnInit() log('Init') end
                function LuaTestWindow.OnOpen(hash, info)
                    log('Open ' .. hash:TryGetValue('who') .. ' ' .. info.WindowKeyName)
                    local mono = info.Window.gameObject:AddComponent(CS.System.Type.GetType('IxdeZo.Lua.LuaWithMono, Assembly-CSharp'))
                    mono.LuaOnUpdate = function() LuaTestWindow.monoUpdates = LuaTestWindow.monoUpdates + 1 end
                end
                function LuaTestWindow.OnUpdate() LuaTestWindow.updates = LuaTestWindow.updates + 1 end
                function LuaTestWindow.OnClose() log('Close') end
                function LuaTestWindow.OnDestroy() log('Destroy') end");
            var go = new GameObject("LuaTestWindow");
            go.SetActive(false);
            var window = go.AddComponent<UILuaBehavior>();
            window.UIKeyName = "LuaTestWindow";
            var info = new MMUIWindowInfo(new UIWindowData { WindowKeyName = "LuaTestWindow", WindowType = UIWindowType.PopUp }) { Window = window };
            var windows = MMUIManager.Instance.AllUIWindowInfo;
            windows.Add(info.WindowKeyName, info);
            try
            {
                MMUIManager.Instance.OpenWindow("LuaTestWindow", new Hashtable { { "who", "test" } });
                EngineHost.Frame();
                MMUIManager.Instance.CloseWindow("LuaTestWindow");
                MonoSingleton<LuaBehavManager>.Instance.ReloadLuaScripts();
                GameLua.Env.DoString("function LuaTestWindow.OnOpen() LuaTestWindow.calls = LuaTestWindow.calls .. 'Open again;' end");
                MMUIManager.Instance.OpenWindow("LuaTestWindow");
                Object.Destroy(go);
                EngineHost.Frame();
            }
            finally
            {
                windows.Remove(info.WindowKeyName);
            }
            var r = GameLua.Call("function() return LuaTestWindow.calls, LuaTestWindow.updates, LuaTestWindow.monoUpdates end");
            Assert.Equal("Init;Open test LuaTestWindow;Close;Init;Open again;Destroy;", r[0]);
            // Both frames ran with the window shown; Destroy takes effect at the end of the second.
            Assert.Equal(2L, r[1]);
            Assert.Equal(2L, r[2]);
        }
    }
}

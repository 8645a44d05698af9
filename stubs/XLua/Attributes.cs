// Stand-in for xLua's configuration attributes (code generation and hotfix markers).
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0
    }

    public enum HotfixFlag
    {
        Stateless = 0
    }

    /// <summary>
    /// Marks a type (or a static list of types) that Lua may call. Here every public member is
    /// reachable from Lua by reflection anyway; the wraps in XLua.CSObjectWrap are used first.
    /// </summary>
    public class LuaCallCSharpAttribute : Attribute
    {
        public GenFlag GenFlag { get; set; }

        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
            GenFlag = flag;
        }
    }

    /// <summary>Marks a delegate type (or a static list of them) that C# code gets from Lua functions.</summary>
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    /// <summary>Marks a type whose members carry DelegateBridge fields that xlua.hotfix can set.</summary>
    public class HotfixAttribute : Attribute
    {
        public HotfixAttribute(HotfixFlag e = HotfixFlag.Stateless)
        {
        }
    }

    /// <summary>Marks a static method handed to native Lua as a callback.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t)
        {
        }
    }
}

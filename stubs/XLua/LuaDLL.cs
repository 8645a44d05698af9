// Stand-in for xLua's LuaDLL: the Lua C API as the generated wraps call it, passed through to KeraLua's Lua 5.4.
using System;
using System.Collections.Concurrent;
using NativeLua = KeraLua.Lua;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        // KeraLua's object for each state pointer (the main state of every LuaEnv and the coroutines
        // that called into C#).
        private static readonly ConcurrentDictionary<IntPtr, NativeLua> states = new ConcurrentDictionary<IntPtr, NativeLua>();

        // Set by luaL_error; the dispatcher that called the C# function turns it into a Lua error
        // once the function has returned (a longjmp may not cross managed frames).
        [ThreadStatic]
        private static bool pendingError;

        internal static NativeLua State(IntPtr L)
        {
            NativeLua state;
            if (states.TryGetValue(L, out state))
            {
                return state;
            }
            state = NativeLua.FromIntPtr(L);
            if (states.Count > 4096)
            {
                foreach (var pair in states)
                {
                    if (pair.Value.MainThread != pair.Value)
                    {
                        states.TryRemove(pair.Key, out _);
                    }
                }
            }
            states[L] = state;
            return state;
        }

        internal static void AddState(NativeLua main)
        {
            states[main.Handle] = main;
        }

        internal static void RemoveState(NativeLua main)
        {
            foreach (var pair in states)
            {
                if (pair.Value == main || pair.Value.MainThread == main)
                {
                    states.TryRemove(pair.Key, out _);
                }
            }
        }

        internal static void ClearError()
        {
            pendingError = false;
        }

        internal static bool TakeError()
        {
            bool e = pendingError;
            pendingError = false;
            return e;
        }

        public static int lua_gettop(IntPtr L)
        {
            return State(L).GetTop();
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)State(L).Type(index);
        }

        /// <summary>A string or a number (converted in place, as Lua does); null for any other value.</summary>
        public static string lua_tostring(IntPtr L, int index)
        {
            return State(L).ToString(index, false);
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
            {
                State(L).PushNil();
            }
            else
            {
                State(L).PushString(str);
            }
        }

        public static void lua_pushnumber(IntPtr L, double number)
        {
            State(L).PushNumber(number);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            State(L).PushBoolean(value);
        }

        public static bool lua_toboolean(IntPtr L, int index)
        {
            return State(L).ToBoolean(index);
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            return State(L).ToNumber(index);
        }

        public static void xlua_pushinteger(IntPtr L, int value)
        {
            State(L).PushInteger(value);
        }

        /// <summary>Like lua_tointeger: 0 for a value that is not an integral number.</summary>
        public static int xlua_tointeger(IntPtr L, int index)
        {
            return (int)State(L).ToInteger(index);
        }

        /// <summary>
        /// Raises a Lua error with this message. The callers return its result at once; the error is
        /// raised when control is back in Lua.
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            State(L).PushString(message);
            pendingError = true;
            return 0;
        }
    }
}

// Stand-in for xLua's LuaBase, LuaTable, LuaFunction and LuaException (C# handles on Lua values).
using System;
using KeraLua;
using NativeLua = KeraLua.Lua;

namespace XLua
{
    /// <summary>
    /// A Lua value kept in the registry. Dispose (or the finalizer) hands the reference back to the
    /// LuaEnv, which releases it on its next Tick.
    /// </summary>
    public abstract class LuaBase : IDisposable
    {
        protected bool disposed;
        internal readonly int luaReference;
        protected readonly LuaEnv luaEnv;

        protected LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        ~LuaBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposeManagedResources)
        {
            if (!disposed)
            {
                luaEnv.ReleaseLater(luaReference);
                disposed = true;
            }
        }

        /// <summary>Calls this value with args; results converted to returnTypes (all, as objects, when null).</summary>
        internal object[] Call(object[] args, Type[] returnTypes)
        {
            IntPtr L = luaEnv.L;
            NativeLua s = LuaDLL.Lua.State(L);
            ObjectTranslator translator = luaEnv.translator;
            int top = s.GetTop();
            int n = args == null ? 0 : args.Length;
            s.CheckStack(n + 8);
            translator.PushRef(s, translator.tracebackRef);
            translator.PushRef(s, luaReference);
            for (int i = 0; i < n; i++)
            {
                translator.Push(L, args[i]);
            }
            return luaEnv.PCallResults(s, top, n, returnTypes);
        }

        /// <summary>helper(this, arg) through pcall, the one result converted to T.</summary>
        internal T CallHelper<T>(int helperRef, string arg)
        {
            IntPtr L = luaEnv.L;
            NativeLua s = LuaDLL.Lua.State(L);
            ObjectTranslator translator = luaEnv.translator;
            int top = s.GetTop();
            s.CheckStack(5);
            translator.PushRef(s, translator.tracebackRef);
            translator.PushRef(s, helperRef);
            translator.PushRef(s, luaReference);
            s.PushString(arg);
            return (T)luaEnv.PCallResults(s, top, 2, new[] { typeof(T) })[0];
        }
    }

    public class LuaTable : LuaBase
    {
        internal LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>this[key] (metamethods apply), converted to T; T's default when nil.</summary>
        public T Get<T>(string key)
        {
            return CallHelper<T>(luaEnv.translator.getRef, key);
        }

        /// <summary>The value at a dotted path such as "LuaData.Init"; T's default when a step is missing.</summary>
        public T GetInPath<T>(string path)
        {
            return CallHelper<T>(luaEnv.translator.getPathRef, path);
        }
    }

    public class LuaFunction : LuaBase
    {
        internal LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>Calls the function; its results, or null when it returns none.</summary>
        public object[] Call(params object[] args)
        {
            return base.Call(args, null);
        }
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }
}

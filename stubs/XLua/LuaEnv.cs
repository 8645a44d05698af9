// Stand-in for xLua's LuaEnv: one real Lua 5.4 state (KeraLua) with the C# bridge loaded.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using KeraLua;
using NativeLua = KeraLua.Lua;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        /// <summary>Gives the bytes of the module require asks for, or null; may change filepath (the chunk name).</summary>
        public delegate byte[] CustomLoader(ref string filepath);

        internal readonly IntPtr L;
        internal readonly ObjectTranslator translator;
        internal readonly List<CustomLoader> customLoaders = new List<CustomLoader>();

        private readonly NativeLua state;
        private readonly ConcurrentQueue<int> refsToRelease = new ConcurrentQueue<int>();
        private bool disposed;

        public LuaTable Global { get; private set; }

        public LuaEnv()
        {
            state = new NativeLua(true);
            state.Encoding = Encoding.UTF8;
            L = state.Handle;
            LuaDLL.Lua.AddState(state);
            translator = new ObjectTranslator(this, L);
            ObjectTranslatorPool.Instance.Add(L, translator);
            translator.Init();
            state.RawGetInteger(LuaRegistry.Index, (long)LuaRegistryIndex.Globals);
            Global = new LuaTable(state.Ref(LuaRegistry.Index), this);
        }

        /// <summary>Runs chunk (in env's scope when given); its results, or null when it returns none. A Lua error throws LuaException.</summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            int top = state.GetTop();
            translator.PushRef(state, translator.tracebackRef);
            if (state.LoadBuffer(Encoding.UTF8.GetBytes(chunk), chunkName) != LuaStatus.OK)
            {
                string message = ObjectTranslator.ErrorMessage(state);
                state.SetTop(top);
                throw new LuaException(message);
            }
            if (env != null)
            {
                translator.PushRef(state, env.luaReference);
                if (state.SetUpValue(-2, 1) == null)
                {
                    state.Pop(1);
                }
            }
            return PCallResults(state, top, 0, null);
        }

        /// <summary>
        /// Stack above top: traceback, function, nargs arguments. Calls it and returns the results
        /// (converted to returnTypes when given), leaving the stack at top.
        /// </summary>
        internal object[] PCallResults(NativeLua s, int top, int nargs, Type[] returnTypes)
        {
            if (s.PCall(nargs, -1, top + 1) != LuaStatus.OK)
            {
                string message = ObjectTranslator.ErrorMessage(s);
                s.SetTop(top);
                throw new LuaException(message);
            }
            int count = s.GetTop() - top - 1;
            object[] results;
            if (returnTypes == null)
            {
                results = count == 0 ? null : new object[count];
                for (int i = 0; i < count; i++)
                {
                    results[i] = translator.GetObject(s.Handle, top + 2 + i, typeof(object));
                }
            }
            else
            {
                results = new object[returnTypes.Length];
                for (int i = 0; i < returnTypes.Length; i++)
                {
                    results[i] = i < count
                        ? translator.GetObjectOrDefault(s.Handle, top + 2 + i, returnTypes[i])
                        : translator.CastObject(null, returnTypes[i]);
                }
            }
            s.SetTop(top);
            return results;
        }

        public void AddLoader(CustomLoader loader)
        {
            customLoaders.Add(loader);
        }

        /// <summary>Releases the Lua values that C# handles (tables, functions, delegates) no longer hold.</summary>
        public void Tick()
        {
            int reference;
            while (!disposed && refsToRelease.TryDequeue(out reference))
            {
                state.Unref(LuaRegistry.Index, reference);
            }
        }

        internal void ReleaseLater(int reference)
        {
            if (!disposed)
            {
                refsToRelease.Enqueue(reference);
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            state.Close();
            ObjectTranslatorPool.Instance.Remove(translator);
            LuaDLL.Lua.RemoveState(state);
        }
    }
}

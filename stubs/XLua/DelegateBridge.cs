// Stand-in for xLua's DelegateBridge: a Lua function called as a C# delegate or as a hotfix body.
using System;
using System.Collections.Concurrent;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace XLua
{
    /// <summary>
    /// Empty in this stub; xLua's DelegateBridgeBase also holds the delegates already made for each
    /// type (TryGetDelegate, AddDelegate) and an error function reference.
    /// </summary>
    public abstract class DelegateBridgeBase : LuaBase
    {
        protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
    }

    /// <summary>
    /// The __Gen_Delegate_ImpN methods are what hotfix-injected members call (self first, then the
    /// member's arguments). Where the member's type is a game type the result is dynamic and converts
    /// to whatever type the caller returns; ObscuredInt/ObscuredFloat travel as int/float.
    /// </summary>
    public class DelegateBridge : DelegateBridgeBase
    {
        private static readonly ConcurrentDictionary<Type, Func<DelegateBridge, Delegate>> factories = new ConcurrentDictionary<Type, Func<DelegateBridge, Delegate>>();
        private static readonly MethodInfo invokeMethod = typeof(DelegateBridge).GetMethod(nameof(InvokeDelegate), BindingFlags.NonPublic | BindingFlags.Instance);

        internal DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>A delegate of type that calls this Lua function.</summary>
        internal Delegate GetDelegate(Type type)
        {
            // Only the factory is cached per type, so every call builds a new delegate, even for a
            // type asked for before; xLua's bridge hands back the delegate it already made for
            // that type.
            return factories.GetOrAdd(type, BuildFactory)(this);
        }

        private static Func<DelegateBridge, Delegate> BuildFactory(Type type)
        {
            MethodInfo invoke = type.GetMethod("Invoke");
            ParameterExpression bridge = Expression.Parameter(typeof(DelegateBridge), "bridge");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression args = Expression.NewArrayInit(typeof(object), parameters.Select(p => (Expression)Expression.Convert(p, typeof(object))));
            Expression body = Expression.Call(bridge, invokeMethod, args, Expression.Constant(invoke.ReturnType, typeof(Type)));
            if (invoke.ReturnType != typeof(void))
            {
                body = Expression.Convert(body, invoke.ReturnType);
            }
            LambdaExpression inner = Expression.Lambda(type, body, parameters);
            return Expression.Lambda<Func<DelegateBridge, Delegate>>(inner, bridge).Compile();
        }

        private object InvokeDelegate(object[] args, Type returnType)
        {
            if (returnType == typeof(void))
            {
                Call(args, Type.EmptyTypes);
                return null;
            }
            return Call(args, new[] { returnType })[0];
        }

        private T Return<T>(params object[] args)
        {
            return (T)Call(args, new[] { typeof(T) })[0];
        }

        private dynamic ReturnDynamic(params object[] args)
        {
            return new LuaResult(Call(args, new[] { typeof(object) })[0], luaEnv.translator);
        }

        public void __Gen_Delegate_Imp9(object p0)
        {
            Call(new[] { p0 }, Type.EmptyTypes);
        }

        public void __Gen_Delegate_Imp10(object p0, object p1)
        {
            Call(new[] { p0, p1 }, Type.EmptyTypes);
        }

        public void __Gen_Delegate_Imp11(object p0, int p1)
        {
            Call(new object[] { p0, p1 }, Type.EmptyTypes);
        }

        public bool __Gen_Delegate_Imp15(object p0)
        {
            return Return<bool>(p0);
        }

        public int __Gen_Delegate_Imp16(object p0)
        {
            return Return<int>(p0);
        }

        public string __Gen_Delegate_Imp32(object p0)
        {
            return Return<string>(p0);
        }

        public float __Gen_Delegate_Imp47(object p0)
        {
            return Return<float>(p0);
        }

        public void __Gen_Delegate_Imp50(object p0, bool p1)
        {
            Call(new object[] { p0, p1 }, Type.EmptyTypes);
        }

        /// <summary>ObscuredInt getter.</summary>
        public int __Gen_Delegate_Imp67(object p0)
        {
            return Return<int>(p0);
        }

        /// <summary>ObscuredInt setter.</summary>
        public void __Gen_Delegate_Imp72(object p0, int p1)
        {
            Call(new object[] { p0, p1 }, Type.EmptyTypes);
        }

        /// <summary>GeniusType getter.</summary>
        public dynamic __Gen_Delegate_Imp136(object p0)
        {
            return ReturnDynamic(p0);
        }

        /// <summary>GeniusOccupationType getter.</summary>
        public dynamic __Gen_Delegate_Imp137(object p0)
        {
            return ReturnDynamic(p0);
        }

        /// <summary>GeniusOccupationType setter.</summary>
        public void __Gen_Delegate_Imp138(object p0, object p1)
        {
            Call(new[] { p0, p1 }, Type.EmptyTypes);
        }

        /// <summary>GeniusType setter.</summary>
        public void __Gen_Delegate_Imp139(object p0, object p1)
        {
            Call(new[] { p0, p1 }, Type.EmptyTypes);
        }

        /// <summary>ObscuredFloat getter.</summary>
        public float __Gen_Delegate_Imp140(object p0)
        {
            return Return<float>(p0);
        }

        /// <summary>ObscuredFloat setter.</summary>
        public void __Gen_Delegate_Imp141(object p0, float p1)
        {
            Call(new object[] { p0, p1 }, Type.EmptyTypes);
        }

        /// <summary>GeniusSaveData GetSaveData().</summary>
        public dynamic __Gen_Delegate_Imp142(object p0)
        {
            return ReturnDynamic(p0);
        }

        /// <summary>GeniusInfo GetCopy().</summary>
        public dynamic __Gen_Delegate_Imp143(object p0)
        {
            return ReturnDynamic(p0);
        }

        /// <summary>A Lua result whose C# type is the one the caller converts it to.</summary>
        private class LuaResult : DynamicObject
        {
            private readonly object value;
            private readonly ObjectTranslator translator;

            public LuaResult(object value, ObjectTranslator translator)
            {
                this.value = value;
                this.translator = translator;
            }

            public override bool TryConvert(ConvertBinder binder, out object result)
            {
                result = translator.CastObject(value, binder.Type);
                return true;
            }
        }
    }
}

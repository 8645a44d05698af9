// Stand-in for xLua's reflection access: C# members that no wrap covers, the CS namespace, xlua.hotfix, print and require.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using KeraLua;
using NativeLua = KeraLua.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua
{
    public partial class ObjectTranslator
    {
        private class Member
        {
            public MethodBase[] Methods;
            public int FunctionRef;
            public PropertyInfo Property;
            public FieldInfo Field;
            public Type Nested;
        }

        private const BindingFlags InstanceFlags = BindingFlags.Public | BindingFlags.Instance;
        private const BindingFlags StaticFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        private static readonly Regex hotfixField = new Regex(@"^(?:_c)?__Hotfix\d+_(.+)$");
        private static readonly ConcurrentDictionary<string, Type> typeCache = new ConcurrentDictionary<string, Type>();
        private static MethodInfo[] extensionMethods;

        private readonly Dictionary<(Type, string, bool), Member> members = new Dictionary<(Type, string, bool), Member>();

        private Member GetMember(RealStatePtr L, Type type, string name, bool isStatic)
        {
            Member member;
            if (members.TryGetValue((type, name, isStatic), out member))
            {
                return member;
            }
            member = new Member();
            BindingFlags flags = isStatic ? StaticFlags : InstanceFlags;
            MethodBase[] methods = type.GetMethods(flags).Where(m => m.Name == name && !m.ContainsGenericParameters).ToArray();
            if (methods.Length == 0 && !isStatic)
            {
                methods = ExtensionMethods().Where(m => m.Name == name && m.GetParameters()[0].ParameterType.IsAssignableFrom(type)).ToArray();
            }
            if (methods.Length > 0)
            {
                member.Methods = methods;
                NativeLua s = LuaDLL.Lua.State(L);
                PushFunction(L, l => CallMethods(l, methods, isStatic ? 1 : 2, !isStatic));
                member.FunctionRef = s.Ref(LuaRegistry.Index);
            }
            else
            {
                // Events are not looked up, so the obj:Event('+', fn) form that xLua offers gives
                // nil here; an event's public add_ and remove_ accessor methods are still found by
                // the method search above.
                member.Property = type.GetProperties(flags).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                member.Field = member.Property == null ? type.GetField(name, flags) : null;
                member.Nested = isStatic && member.Property == null && member.Field == null ? type.GetNestedType(name, BindingFlags.Public) : null;
            }
            members[(type, name, isStatic)] = member;
            return member;
        }

        /// <summary>Extension methods of the static classes marked [LuaCallCSharp], callable as obj:Method().</summary>
        private static MethodInfo[] ExtensionMethods()
        {
            if (extensionMethods == null)
            {
                var found = new List<MethodInfo>();
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type t in types)
                    {
                        if (t.IsSealed && t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(LuaCallCSharpAttribute), false))
                        {
                            found.AddRange(t.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.IsDefined(typeof(ExtensionAttribute), false)));
                        }
                    }
                }
                extensionMethods = found.ToArray();
            }
            return extensionMethods;
        }

        /// <summary>
        /// Calls the first overload the Lua arguments (from argStart on) fit. With hasTarget, index 1
        /// holds the object. Pushes the result, then the ref/out parameters.
        /// </summary>
        private int CallMethods(RealStatePtr L, MethodBase[] methods, int argStart, bool hasTarget)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            int top = s.GetTop();
            object target = hasTarget ? FastGetCSObj(L, 1) : null;
            if (hasTarget && target == null)
            {
                return LuaDLL.Lua.luaL_error(L, "call of " + methods[0].Name + " needs its object: use obj:" + methods[0].Name + "(...)");
            }
            foreach (MethodBase method in methods)
            {
                ParameterInfo[] parameters = method.GetParameters();
                bool extension = hasTarget && method.IsStatic;
                int first = extension ? 1 : 0;
                if (!Fits(L, parameters, first, argStart, top))
                {
                    continue;
                }
                object[] args = new object[parameters.Length];
                if (extension)
                {
                    args[0] = target;
                }
                int li = argStart;
                for (int i = first; i < parameters.Length; i++)
                {
                    ParameterInfo p = parameters[i];
                    Type pt = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                    if (p.IsOut && p.ParameterType.IsByRef)
                    {
                        args[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                    }
                    else if (li <= top)
                    {
                        args[i] = GetObjectOrDefault(L, li++, pt);
                    }
                    else
                    {
                        args[i] = p.HasDefaultValue ? p.DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
                    }
                }
                object result;
                try
                {
                    var ctor = method as ConstructorInfo;
                    result = ctor != null ? ctor.Invoke(args) : method.Invoke(extension ? null : target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                int n = 0;
                s.CheckStack(parameters.Length + 2);
                if (method is ConstructorInfo || ((MethodInfo)method).ReturnType != typeof(void))
                {
                    Push(L, result);
                    n++;
                }
                for (int i = first; i < parameters.Length; i++)
                {
                    if (parameters[i].ParameterType.IsByRef)
                    {
                        Push(L, args[i]);
                        n++;
                    }
                }
                return n;
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to " + methods[0].DeclaringType + "." + methods[0].Name);
        }

        /// <summary>
        /// A params array parameter is matched like any other and takes exactly one Lua argument;
        /// xLua itself also gathers the trailing Lua arguments into the params array, which this
        /// stub never does.
        /// </summary>
        private bool Fits(RealStatePtr L, ParameterInfo[] parameters, int first, int argStart, int top)
        {
            int li = argStart;
            for (int i = first; i < parameters.Length; i++)
            {
                ParameterInfo p = parameters[i];
                if (p.IsOut && p.ParameterType.IsByRef)
                {
                    continue;
                }
                if (li > top)
                {
                    if (!p.HasDefaultValue)
                    {
                        return false;
                    }
                    continue;
                }
                if (!Assignable(L, li, p.ParameterType))
                {
                    return false;
                }
                li++;
            }
            return li > top;
        }

        // obj.key: a method, property or field of the object's type; list[i] for an IList (from 0).
        private int ObjGet(RealStatePtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            object o = FastGetCSObj(L, 1);
            if (o is IList list && s.IsInteger(2))
            {
                Push(L, list[(int)s.ToInteger(2)]);
                return 1;
            }
            if (o == null || s.Type(2) != LuaType.String)
            {
                s.PushNil();
                return 1;
            }
            Member member = GetMember(L, o.GetType(), s.ToString(2, false), false);
            if (member.Methods != null)
            {
                PushRef(s, member.FunctionRef);
            }
            else if (member.Property != null && member.Property.CanRead)
            {
                Push(L, member.Property.GetValue(o));
            }
            else if (member.Field != null)
            {
                Push(L, member.Field.GetValue(o));
            }
            else
            {
                s.PushNil();
            }
            return 1;
        }

        private int ObjSet(RealStatePtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            object o = FastGetCSObj(L, 1);
            if (o is IList list && s.IsInteger(2))
            {
                Type element = o.GetType().IsArray ? o.GetType().GetElementType() : (o.GetType().IsGenericType ? o.GetType().GetGenericArguments()[0] : typeof(object));
                list[(int)s.ToInteger(2)] = GetObjectOrDefault(L, 3, element);
                return 0;
            }
            string name = s.ToString(2, false);
            Member member = o == null || name == null ? null : GetMember(L, o.GetType(), name, false);
            if (member != null && member.Property != null && member.Property.CanWrite)
            {
                member.Property.SetValue(o, GetObjectOrDefault(L, 3, member.Property.PropertyType));
                return 0;
            }
            if (member != null && member.Field != null && !member.Field.IsInitOnly)
            {
                member.Field.SetValue(o, GetObjectOrDefault(L, 3, member.Field.FieldType));
                return 0;
            }
            return LuaDLL.Lua.luaL_error(L, "cannot set " + name + " on " + (o == null ? "nil" : o.GetType().ToString()));
        }

        private int ObjToString(RealStatePtr L)
        {
            object o = FastGetCSObj(L, 1);
            // Only the object's own ToString result is pushed, or "nil" for a missing object;
            // xLua's own __tostring appends ": " and the hash code, and gives a different text for
            // an invalid object.
            LuaDLL.Lua.State(L).PushString(o == null ? "nil" : o.ToString());
            return 1;
        }

        // Class.key: a static method, property, field (enum values too) or nested type.
        private int ClsGet(RealStatePtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            Type type = ClassType(s, 1);
            if (type == null || s.Type(2) != LuaType.String)
            {
                s.PushNil();
                return 1;
            }
            Member member = GetMember(L, type, s.ToString(2, false), true);
            if (member.Methods != null || member.Nested != null)
            {
                // Methods and nested types do not change: keep them in the class table.
                if (member.Methods != null)
                {
                    PushRef(s, member.FunctionRef);
                }
                else
                {
                    PushClass(L, member.Nested);
                }
                s.PushCopy(2);
                s.PushCopy(-2);
                s.RawSet(1);
            }
            else if (member.Property != null && member.Property.CanRead)
            {
                Push(L, member.Property.GetValue(null));
            }
            else if (member.Field != null)
            {
                Push(L, member.Field.GetValue(null));
            }
            else
            {
                s.PushNil();
            }
            return 1;
        }

        private int ClsSet(RealStatePtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            Type type = ClassType(s, 1);
            string name = s.ToString(2, false);
            Member member = type == null || name == null ? null : GetMember(L, type, name, true);
            if (member != null && member.Property != null && member.Property.CanWrite)
            {
                member.Property.SetValue(null, GetObjectOrDefault(L, 3, member.Property.PropertyType));
                return 0;
            }
            if (member != null && member.Field != null && !member.Field.IsInitOnly && !member.Field.IsLiteral)
            {
                member.Field.SetValue(null, GetObjectOrDefault(L, 3, member.Field.FieldType));
                return 0;
            }
            return LuaDLL.Lua.luaL_error(L, "cannot set static " + name + " on " + type);
        }

        // Class(...): a constructor (the class table is argument 1).
        private int ClsNew(RealStatePtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            Type type = ClassType(s, 1);
            if (type == null)
            {
                return LuaDLL.Lua.luaL_error(L, "not a class");
            }
            ConstructorInfo[] ctors = type.GetConstructors();
            if (type.IsValueType && s.GetTop() == 1)
            {
                Push(L, Activator.CreateInstance(type));
                return 1;
            }
            if (ctors.Length == 0)
            {
                return LuaDLL.Lua.luaL_error(L, type + " has no public constructor");
            }
            return CallMethods(L, ctors, 2, false);
        }

        // CS.<full name>: the class table of that type, or nil (then CS makes a namespace of it).
        private int ImportType(RealStatePtr L)
        {
            string name = LuaDLL.Lua.State(L).ToString(1, false);
            Type type = FindType(name);
            if (type == null)
            {
                LuaDLL.Lua.State(L).PushNil();
            }
            else
            {
                PushClass(L, type);
            }
            return 1;
        }

        private static Type FindType(string name)
        {
            Type type;
            if (typeCache.TryGetValue(name, out type))
            {
                return type;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(name, false);
                if (type != null)
                {
                    typeCache[name] = type;
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// xlua.hotfix(CS.Type, 'member', fn): sets every DelegateBridge field of the type named
        /// __HotfixN_member (_c__HotfixN_ctor for '.ctor'), so the member runs fn; nil puts the C# body back.
        /// </summary>
        private int Hotfix(RealStatePtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            Type type = ClassType(s, 1);
            string name = s.ToString(2, false);
            LuaType fnType = s.Type(3);
            // Only one member name is taken per call: a table of names and functions, which xLua's
            // xlua.hotfix also accepts, leaves name null and raises this error. Unlike xLua, this
            // call does not make the class's private members accessible to Lua.
            if (type == null || name == null || (fnType != LuaType.Function && fnType != LuaType.Nil && fnType != LuaType.None))
            {
                return LuaDLL.Lua.luaL_error(L, "xlua.hotfix(class, 'member', function or nil) expected");
            }
            if (name == ".ctor")
            {
                name = "ctor";
            }
            DelegateBridge bridge = null;
            if (fnType == LuaType.Function)
            {
                s.PushCopy(3);
                bridge = new DelegateBridge(s.Ref(LuaRegistry.Index), luaEnv);
            }
            bool found = false;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Match match = hotfixField.Match(field.Name);
                if (field.FieldType == typeof(DelegateBridge) && match.Success && match.Groups[1].Value == name)
                {
                    field.SetValue(null, bridge);
                    found = true;
                }
            }
            if (!found)
            {
                return LuaDLL.Lua.luaL_error(L, "can not find hotfix bridge of " + name + " in " + type);
            }
            return 0;
        }

        // print: the Lua side joins the arguments; the line goes to the Unity log.
        private int Log(RealStatePtr L)
        {
            UnityEngine.Debug.Log("LUA: " + LuaDLL.Lua.State(L).ToString(1, false));
            return 0;
        }

        // The package searcher that asks the LuaEnv's custom loaders (AddLoader) for a module.
        private int Loader(RealStatePtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            string name = s.ToString(1, false);
            foreach (LuaEnv.CustomLoader loader in luaEnv.customLoaders)
            {
                string path = name;
                byte[] bytes = loader(ref path);
                if (bytes != null)
                {
                    if (s.LoadBuffer(bytes, "@" + path) != LuaStatus.OK)
                    {
                        string message = ErrorMessage(s);
                        s.Pop(1);
                        return LuaDLL.Lua.luaL_error(L, "error loading module " + name + " from CustomLoader, " + message);
                    }
                    s.PushString(path);
                    return 2;
                }
            }
            s.PushString("\n\tno such file '" + name + "' in CustomLoaders!");
            return 1;
        }
    }
}

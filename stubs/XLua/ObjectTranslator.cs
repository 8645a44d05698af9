// Stand-in for xLua's ObjectTranslator and ObjectTranslatorPool: values between C# and the Lua stack, and the C# objects Lua holds.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using KeraLua;
using NativeLua = KeraLua.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
using RealStatePtr = System.IntPtr;

namespace XLua
{
    /// <summary>
    /// Finds the translator of a Lua state; a coroutine's state maps to the translator of its main state.
    /// </summary>
    public class ObjectTranslatorPool
    {
        private static readonly ObjectTranslatorPool instance = new ObjectTranslatorPool();

        private readonly ConcurrentDictionary<IntPtr, ObjectTranslator> translators = new ConcurrentDictionary<IntPtr, ObjectTranslator>();

        public static ObjectTranslatorPool Instance
        {
            get { return instance; }
        }

        public ObjectTranslator Find(RealStatePtr L)
        {
            ObjectTranslator translator;
            if (translators.TryGetValue(L, out translator))
            {
                return translator;
            }
            IntPtr main = LuaDLL.Lua.State(L).MainThread.Handle;
            if (translators.TryGetValue(main, out translator))
            {
                if (translators.Count > 4096)
                {
                    foreach (var pair in translators)
                    {
                        if (pair.Key != pair.Value.L)
                        {
                            translators.TryRemove(pair.Key, out _);
                        }
                    }
                }
                translators[L] = translator;
            }
            return translator;
        }

        internal void Add(RealStatePtr L, ObjectTranslator translator)
        {
            translators[L] = translator;
        }

        internal void Remove(ObjectTranslator translator)
        {
            foreach (var pair in translators)
            {
                if (pair.Value == translator)
                {
                    translators.TryRemove(pair.Key, out _);
                }
            }
        }
    }

    /// <summary>
    /// A C# object reaches Lua as a full userdata holding its index in this translator's object list,
    /// with the metatable of its type: the wrap's tables (XLua.CSObjectWrap.&lt;FullNameWithoutDots&gt;Wrap)
    /// when one exists, reflection for every other member. The same reference object pushed twice is
    /// the same userdata while Lua holds it.
    /// </summary>
    public partial class ObjectTranslator
    {
        // The Lua part: wraps every C# function so that its error, signalled by a false first result,
        // is raised from Lua; builds the metatables; the CS namespace; xlua.hotfix; print; require.
        private const string InitChunk = @"
local C = ...
local rawset, setmetatable, error, type, select, tostring = rawset, setmetatable, error, type, select, tostring
local concat, gmatch = table.concat, string.gmatch

local function pass(ok, ...)
    if ok then return ... end
    error((...), 2)
end

local function protect(raw)
    return function(...) return pass(raw(...)) end
end

local obj_get, obj_set, obj_gc, obj_tostring = protect(C.obj_get), protect(C.obj_set), protect(C.obj_gc), protect(C.obj_tostring)
local cls_get, cls_set, import_type, log = protect(C.cls_get), protect(C.cls_set), protect(C.import_type), protect(C.log)

local function obj_meta(meta, methods, getters, setters)
    meta.__index = function(obj, k)
        local m = methods[k]
        if m ~= nil then return m end
        local g = getters[k]
        if g ~= nil then return g(obj) end
        return obj_get(obj, k)
    end
    meta.__newindex = function(obj, k, v)
        local s = setters[k]
        if s ~= nil then s(obj, v) return end
        obj_set(obj, k, v)
    end
    meta.__gc = obj_gc
    meta.__tostring = obj_tostring
    meta.__csobj = true
end

local function cls_meta(cls, meta, getters, setters, creator)
    meta.__index = function(t, k)
        local g = getters[k]
        if g ~= nil then return g() end
        return cls_get(t, k)
    end
    meta.__newindex = function(t, k, v)
        local s = setters[k]
        if s ~= nil then s(v) return end
        cls_set(t, k, v)
    end
    meta.__call = creator
    setmetatable(cls, meta)
end

local function namespace(path)
    return setmetatable({}, { __index = function(t, k)
        if type(k) ~= 'string' then return nil end
        local full = path and (path .. '.' .. k) or k
        local v = import_type(full)
        if v == nil then v = namespace(full) end
        rawset(t, k, v)
        return v
    end })
end
CS = namespace(nil)

xlua = { hotfix = protect(C.hotfix) }

print = function(...)
    local parts = {}
    for i = 1, select('#', ...) do parts[i] = tostring((select(i, ...))) end
    log(concat(parts, '\t'))
end

table.insert(package.searchers, 2, protect(C.loader))

local function getpath(t, path)
    for part in gmatch(path, '[^%.]+') do
        local tt = type(t)
        if tt ~= 'table' and tt ~= 'userdata' then return nil end
        t = t[part]
    end
    return t
end

local function get(t, k)
    return t[k]
end

return protect, obj_meta, cls_meta, protect(C.cls_new), getpath, get, debug.traceback
";

        private static readonly KeraLua.LuaFunction dispatch = Dispatch;

        internal readonly LuaEnv luaEnv;
        internal readonly RealStatePtr L;

        private readonly List<LuaCSFunction> functions = new List<LuaCSFunction>();
        private readonly List<object> objects = new List<object>();
        private readonly Stack<int> freeSlots = new Stack<int>();
        private readonly Dictionary<object, int> reverseMap = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<object, object> enumValues = new Dictionary<object, object>();
        private readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        private readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        private readonly Dictionary<IntPtr, Type> classTypes = new Dictionary<IntPtr, Type>();
        private readonly HashSet<Type> wrapChecked = new HashSet<Type>();
        private LuaCSFunction pendingCreator;

        private int cacheRef;
        private int protectRef;
        private int objMetaRef;
        private int clsMetaRef;
        private int clsNewRef;
        internal int getPathRef;
        internal int getRef;
        internal int tracebackRef;

        internal ObjectTranslator(LuaEnv luaenv, RealStatePtr L)
        {
            luaEnv = luaenv;
            this.L = L;
        }

        /// <summary>Runs the Lua part and keeps its helpers in the registry.</summary>
        internal void Init()
        {
            NativeLua s = LuaDLL.Lua.State(L);
            s.CreateTable(0, 0);
            s.CreateTable(0, 1);
            s.PushString("v");
            s.SetField(-2, "__mode");
            s.SetMetaTable(-2);
            cacheRef = s.Ref(LuaRegistry.Index);

            if (s.LoadBuffer(System.Text.Encoding.UTF8.GetBytes(InitChunk), "=xlua") != LuaStatus.OK)
            {
                throw new LuaException(s.ToString(-1, false));
            }
            s.CreateTable(0, 10);
            AddRaw(s, "obj_get", ObjGet);
            AddRaw(s, "obj_set", ObjSet);
            AddRaw(s, "obj_gc", ObjGc);
            AddRaw(s, "obj_tostring", ObjToString);
            AddRaw(s, "cls_get", ClsGet);
            AddRaw(s, "cls_set", ClsSet);
            AddRaw(s, "cls_new", ClsNew);
            AddRaw(s, "import_type", ImportType);
            // Here the Lua side's xlua table has only hotfix. xLua's xlua table also has other
            // functions, such as cast and private_accessible.
            AddRaw(s, "hotfix", Hotfix);
            AddRaw(s, "log", Log);
            AddRaw(s, "loader", Loader);
            if (s.PCall(1, 7, 0) != LuaStatus.OK)
            {
                throw new LuaException(s.ToString(-1, false));
            }
            tracebackRef = s.Ref(LuaRegistry.Index);
            getRef = s.Ref(LuaRegistry.Index);
            getPathRef = s.Ref(LuaRegistry.Index);
            clsNewRef = s.Ref(LuaRegistry.Index);
            clsMetaRef = s.Ref(LuaRegistry.Index);
            objMetaRef = s.Ref(LuaRegistry.Index);
            protectRef = s.Ref(LuaRegistry.Index);
        }

        private void AddRaw(NativeLua s, string name, LuaCSFunction f)
        {
            PushRaw(s, f);
            s.SetField(-2, name);
        }

        private void PushRaw(NativeLua s, LuaCSFunction f)
        {
            functions.Add(f);
            s.PushInteger(functions.Count - 1);
            s.PushCClosure(dispatch, 1);
        }

        /// <summary>
        /// The one native entry for every C# function: upvalue 1 is the function's number. Returns
        /// true and the results, or false and the error message for the Lua side to raise.
        /// </summary>
        private static int Dispatch(IntPtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaCSFunction f = translator.functions[(int)s.ToInteger(NativeLua.UpValueIndex(1))];
            int n;
            LuaDLL.Lua.ClearError();
            try
            {
                n = f(L);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                LuaDLL.Lua.ClearError();
                s.CheckStack(2);
                s.PushString("c# exception:" + e);
                s.PushBoolean(false);
                s.Insert(-2);
                return 2;
            }
            s.CheckStack(1);
            if (LuaDLL.Lua.TakeError())
            {
                s.PushBoolean(false);
                s.Insert(-2);
                return 2;
            }
            s.PushBoolean(true);
            s.Insert(-(n + 1));
            return n + 1;
        }

        /// <summary>Pushes a Lua function that calls f; an error f reports (luaL_error or an exception) is raised in Lua.</summary>
        internal void PushFunction(RealStatePtr L, LuaCSFunction f)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            s.CheckStack(3);
            s.RawGetInteger(LuaRegistry.Index, protectRef);
            PushRaw(s, f);
            CallHelper(s, 1, 1);
        }

        /// <summary>pcall of the helper under nargs arguments; a failure becomes a LuaException.</summary>
        private static void CallHelper(NativeLua s, int nargs, int nresults)
        {
            if (s.PCall(nargs, nresults, 0) != LuaStatus.OK)
            {
                string message = ErrorMessage(s);
                s.Pop(1);
                throw new LuaException(message);
            }
        }

        internal static string ErrorMessage(NativeLua s)
        {
            return s.ToString(-1, false) ?? ("(error object is a " + s.TypeName(-1) + " value)");
        }

        internal void PushRef(NativeLua s, int reference)
        {
            s.RawGetInteger(LuaRegistry.Index, reference);
        }

        // ---- C# to Lua ----

        public void Push(RealStatePtr L, object o)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            switch (o)
            {
                case null:
                    s.PushNil();
                    return;
                case string str:
                    s.PushString(str);
                    return;
                case bool b:
                    s.PushBoolean(b);
                    return;
                case int i:
                    s.PushInteger(i);
                    return;
                case long l:
                    s.PushInteger(l);
                    return;
                case short sh:
                    s.PushInteger(sh);
                    return;
                case byte by:
                    s.PushInteger(by);
                    return;
                case sbyte sb:
                    s.PushInteger(sb);
                    return;
                case ushort us:
                    s.PushInteger(us);
                    return;
                case uint ui:
                    s.PushInteger(ui);
                    return;
                case ulong ul:
                    s.PushInteger((long)ul);
                    return;
                case char c:
                    s.PushInteger(c);
                    return;
                case float f:
                    s.PushNumber(f);
                    return;
                case double d:
                    s.PushNumber(d);
                    return;
                case decimal m:
                    // A decimal reaches Lua here as a double, so digits beyond a double's
                    // precision are lost. xLua keeps a decimal as its own userdata and reads it
                    // back as a decimal.
                    s.PushNumber((double)m);
                    return;
                case LuaBase lb:
                    PushRef(s, lb.luaReference);
                    return;
            }
            Type type = o.GetType();
            if (type.IsEnum)
            {
                // One box per enum value, so that the same value is the same userdata and == holds in Lua.
                object box;
                if (!enumValues.TryGetValue(o, out box))
                {
                    enumValues[o] = o;
                    box = o;
                }
                o = box;
            }
            PushObject(s, o, type);
        }

        private void PushObject(NativeLua s, object o, Type type)
        {
            s.CheckStack(6);
            bool byReference = !type.IsValueType || type.IsEnum;
            int index;
            if (byReference && reverseMap.TryGetValue(o, out index))
            {
                PushRef(s, cacheRef);
                if (s.RawGetInteger(-1, index) == LuaType.UserData)
                {
                    s.Remove(-2);
                    return;
                }
                s.Pop(2);
            }
            if (freeSlots.Count > 0)
            {
                index = freeSlots.Pop();
                objects[index] = o;
            }
            else
            {
                index = objects.Count;
                objects.Add(o);
            }
            if (byReference)
            {
                reverseMap[o] = index;
            }
            IntPtr block = s.NewUserData(4);
            Marshal.WriteInt32(block, index);
            PushMetatable(s, type);
            s.SetMetaTable(-2);
            PushRef(s, cacheRef);
            s.PushCopy(-2);
            s.RawSetInteger(-2, index);
            s.Pop(1);
        }

        private void PushMetatable(NativeLua s, Type type)
        {
            int reference;
            if (!metaRefs.TryGetValue(type, out reference))
            {
                RegisterWrap(s.Handle, type);
                if (!metaRefs.TryGetValue(type, out reference))
                {
                    s.CreateTable(0, 6);
                    s.CreateTable(0, 0);
                    s.CreateTable(0, 0);
                    s.CreateTable(0, 0);
                    EndObjectMeta(s.Handle, type);
                    reference = metaRefs[type];
                }
            }
            PushRef(s, reference);
        }

        /// <summary>Pushes the class table of type (what CS.&lt;full name&gt; gives).</summary>
        internal void PushClass(RealStatePtr L, Type type)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            int reference;
            if (!classRefs.TryGetValue(type, out reference))
            {
                RegisterWrap(L, type);
                if (!classRefs.TryGetValue(type, out reference))
                {
                    BeginClass(L, null);
                    EndClass(L, type);
                    reference = classRefs[type];
                }
            }
            PushRef(s, reference);
        }

        /// <summary>Calls the type's wrap __Register once, if the type has a wrap.</summary>
        private void RegisterWrap(RealStatePtr L, Type type)
        {
            if (!wrapChecked.Add(type))
            {
                return;
            }
            string name = "XLua.CSObjectWrap." + (type.FullName ?? type.Name).Replace(".", "").Replace("+", "").Replace("`", "") + "Wrap";
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type wrap = assembly.GetType(name, false);
                MethodInfo register = wrap == null ? null : wrap.GetMethod("__Register", BindingFlags.Public | BindingFlags.Static);
                if (register != null)
                {
                    register.Invoke(null, new object[] { L });
                    return;
                }
            }
        }

        // ---- metatable building (also what Utils calls) ----

        /// <summary>Stack: meta, methods, getters, setters. Fills meta, keeps it for type, pops the four.</summary>
        internal void EndObjectMeta(RealStatePtr L, Type type)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            s.CheckStack(6);
            PushRef(s, objMetaRef);
            for (int i = 0; i < 4; i++)
            {
                s.PushCopy(-5);
            }
            CallHelper(s, 4, 0);
            s.PushCopy(-4);
            metaRefs[type] = s.Ref(LuaRegistry.Index);
            s.Pop(4);
        }

        /// <summary>Pushes class table, its metatable, static getters, static setters.</summary>
        internal void BeginClass(RealStatePtr L, LuaCSFunction creator, int fields = 0, int getters = 0, int setters = 0)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            s.CheckStack(4);
            s.CreateTable(0, fields);
            s.CreateTable(0, 3);
            s.CreateTable(0, getters);
            s.CreateTable(0, setters);
            pendingCreator = creator;
        }

        /// <summary>Stack: class, meta, getters, setters. Sets up the class table of type and pops the four.</summary>
        internal void EndClass(RealStatePtr L, Type type)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            s.CheckStack(7);
            PushRef(s, clsMetaRef);
            for (int i = 0; i < 4; i++)
            {
                s.PushCopy(-5);
            }
            if (pendingCreator != null)
            {
                PushFunction(L, pendingCreator);
                pendingCreator = null;
            }
            else
            {
                PushRef(s, clsNewRef);
            }
            CallHelper(s, 5, 0);
            classTypes[s.ToPointer(-4)] = type;
            s.PushCopy(-4);
            classRefs[type] = s.Ref(LuaRegistry.Index);
            s.Pop(4);
        }

        /// <summary>The type whose class table is at index, or null.</summary>
        internal Type ClassType(NativeLua s, int index)
        {
            Type type;
            if (s.Type(index) == LuaType.Table && classTypes.TryGetValue(s.ToPointer(index), out type))
            {
                return type;
            }
            return null;
        }

        // ---- Lua to C# ----

        /// <summary>The C# object of a userdata this translator pushed; null for any other value.</summary>
        public object FastGetCSObj(RealStatePtr L, int index)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            if (s.Type(index) != LuaType.UserData)
            {
                return null;
            }
            if (s.GetMetaField(index, "__csobj") == LuaType.Nil)
            {
                return null;
            }
            s.Pop(1);
            return objects[Marshal.ReadInt32(s.ToUserData(index))];
        }

        public void Get<T>(RealStatePtr L, int index, out T v)
        {
            v = (T)GetObjectOrDefault(L, index, typeof(T));
        }

        public bool Assignable<T>(RealStatePtr L, int index)
        {
            return Assignable(L, index, typeof(T));
        }

        internal bool Assignable(RealStatePtr L, int index, Type type)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            if (type.IsByRef)
            {
                type = type.GetElementType();
            }
            Type underlying = Nullable.GetUnderlyingType(type);
            if (type == typeof(object))
            {
                return true;
            }
            switch (s.Type(index))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !type.IsValueType || underlying != null;
                case LuaType.Boolean:
                    return (underlying ?? type) == typeof(bool);
                case LuaType.Number:
                    type = underlying ?? type;
                    return IsNumeric(type) || type.IsEnum;
                case LuaType.String:
                    return type == typeof(string);
                case LuaType.Table:
                    type = underlying ?? type;
                    return type == typeof(LuaTable) || type.IsArray || (type.IsValueType && !type.IsPrimitive && !type.IsEnum)
                        || (type.IsClass && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null);
                case LuaType.Function:
                    return type == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(type);
                case LuaType.UserData:
                    object o = FastGetCSObj(L, index);
                    return o != null && (underlying ?? type).IsInstanceOfType(o);
                case LuaType.LightUserData:
                    return type == typeof(IntPtr);
            }
            return false;
        }

        public object GetObject(RealStatePtr L, int index, Type type)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            index = s.AbsIndex(index);
            if (type.IsByRef)
            {
                type = type.GetElementType();
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            switch (s.Type(index))
            {
                case LuaType.Boolean:
                    return s.ToBoolean(index);
                case LuaType.Number:
                    if (type == typeof(object))
                    {
                        return s.IsInteger(index) ? (object)s.ToInteger(index) : s.ToNumber(index);
                    }
                    if (type.IsEnum)
                    {
                        return Enum.ToObject(type, s.IsInteger(index) ? s.ToInteger(index) : (long)s.ToNumber(index));
                    }
                    if (type == typeof(string))
                    {
                        return s.ToString(index, false);
                    }
                    if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                    {
                        return Convert.ChangeType(s.ToNumber(index), type);
                    }
                    if (IsNumeric(type))
                    {
                        long n = s.IsInteger(index) ? s.ToInteger(index) : (long)s.ToNumber(index);
                        return type == typeof(ulong) ? (object)(ulong)n : Convert.ChangeType(n, type);
                    }
                    return null;
                case LuaType.String:
                    if (type.IsEnum)
                    {
                        return Enum.Parse(type, s.ToString(index, false));
                    }
                    return type == typeof(string) || type == typeof(object) ? s.ToString(index, false) : null;
                case LuaType.Table:
                    return TableToObject(s, index, type);
                case LuaType.Function:
                    s.PushCopy(index);
                    int reference = s.Ref(LuaRegistry.Index);
                    if (typeof(Delegate).IsAssignableFrom(type))
                    {
                        return new DelegateBridge(reference, luaEnv).GetDelegate(type);
                    }
                    return new LuaFunction(reference, luaEnv);
                case LuaType.UserData:
                    return FastGetCSObj(L, index);
                case LuaType.LightUserData:
                    return s.ToUserData(index);
            }
            return null;
        }

        /// <summary>GetObject, with a value type's default for nil (or for a value that does not convert).</summary>
        internal object GetObjectOrDefault(RealStatePtr L, int index, Type type)
        {
            object o = GetObject(L, index, type);
            if (o == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
            {
                return Activator.CreateInstance(type);
            }
            return o;
        }

        private object TableToObject(NativeLua s, int index, Type type)
        {
            IntPtr L = s.Handle;
            if (type == typeof(object) || type == typeof(LuaTable))
            {
                s.PushCopy(index);
                return new LuaTable(s.Ref(LuaRegistry.Index), luaEnv);
            }
            s.CheckStack(3);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                int length = s.RawLen(index);
                Array array = Array.CreateInstance(element, length);
                for (int i = 0; i < length; i++)
                {
                    s.RawGetInteger(index, i + 1);
                    array.SetValue(GetObjectOrDefault(L, -1, element), i);
                    s.Pop(1);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                int length = s.RawLen(index);
                for (int i = 1; i <= length; i++)
                {
                    s.RawGetInteger(index, i);
                    list.Add(GetObjectOrDefault(L, -1, element));
                    s.Pop(1);
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] args = type.GetGenericArguments();
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                s.PushNil();
                while (s.Next(index))
                {
                    object key = GetObject(L, -2, args[0]);
                    if (key != null)
                    {
                        dictionary[key] = GetObjectOrDefault(L, -1, args[1]);
                    }
                    s.Pop(1);
                }
                return dictionary;
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsPrimitive || type == typeof(string)
                || (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) == null))
            {
                return null;
            }
            // A plain class or struct: the table's string keys fill its public fields and properties.
            object o = Activator.CreateInstance(type);
            s.PushNil();
            while (s.Next(index))
            {
                string key = s.Type(-2) == LuaType.String ? s.ToString(-2, false) : null;
                FieldInfo field = key == null ? null : type.GetField(key, BindingFlags.Public | BindingFlags.Instance);
                PropertyInfo property = key == null || field != null ? null : type.GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    field.SetValue(o, GetObjectOrDefault(L, -1, field.FieldType));
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(o, GetObjectOrDefault(L, -1, property.PropertyType));
                }
                s.Pop(1);
            }
            return o;
        }

        /// <summary>Converts a value already taken from Lua (as GetObject gives it for object) to type.</summary>
        internal object CastObject(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value is LuaBase lb)
            {
                NativeLua s = LuaDLL.Lua.State(L);
                PushRef(s, lb.luaReference);
                object o = GetObjectOrDefault(L, -1, type);
                s.Pop(1);
                return o;
            }
            if (target.IsEnum)
            {
                return value is string str ? Enum.Parse(target, str) : Enum.ToObject(target, Convert.ToInt64(value));
            }
            return Convert.ChangeType(value, target);
        }

        internal static bool IsNumeric(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.Char:
                    return !type.IsEnum;
            }
            return false;
        }

        // ---- objects Lua no longer holds ----

        /// <summary>__gc of a pushed object: its slot is freed.</summary>
        private int ObjGc(RealStatePtr L)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            int index = Marshal.ReadInt32(s.ToUserData(1));
            object o = objects[index];
            objects[index] = null;
            freeSlots.Push(index);
            int current;
            if (o != null && reverseMap.TryGetValue(o, out current) && current == index)
            {
                reverseMap.Remove(o);
            }
            return 0;
        }
    }
}

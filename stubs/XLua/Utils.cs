// Stand-in for xLua's Utils: the registration calls of the generated wraps (object metatable and class table of a type).
using System;
using KeraLua;
using NativeLua = KeraLua.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
using RealStatePtr = System.IntPtr;

namespace XLua
{
    /// <summary>
    /// BeginObjectRegister leaves four tables: the object metatable, methods (METHOD_IDX), getters
    /// (GETTER_IDX) and setters (SETTER_IDX). BeginClassRegister leaves the class table (CLS_IDX), its
    /// metatable, static getters and static setters. The End calls finish and pop them.
    /// </summary>
    public static class Utils
    {
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;

        public static void BeginObjectRegister(Type type, RealStatePtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id = -1)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            s.CheckStack(4);
            s.CreateTable(0, meta_count + 6);
            s.CreateTable(0, method_count);
            s.CreateTable(0, getter_count);
            s.CreateTable(0, setter_count);
        }

        public static void EndObjectRegister(Type type, RealStatePtr L, ObjectTranslator translator, LuaCSFunction csIndexer, LuaCSFunction csNewIndexer, Type base_type, LuaCSFunction arrayIndexer, LuaCSFunction arrayNewIndexer)
        {
            translator.EndObjectMeta(L, type);
        }

        public static void BeginClassRegister(Type type, RealStatePtr L, LuaCSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            ObjectTranslatorPool.Instance.Find(L).BeginClass(L, creator, class_field_count, static_getter_count, static_setter_count);
        }

        public static void EndClassRegister(Type type, RealStatePtr L, ObjectTranslator translator)
        {
            translator.EndClass(L, type);
        }

        /// <summary>t[name] = func, for the table at idx.</summary>
        public static void RegisterFunc(RealStatePtr L, int idx, string name, LuaCSFunction func)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            idx = s.AbsIndex(idx);
            s.PushString(name);
            ObjectTranslatorPool.Instance.Find(L).PushFunction(L, func);
            s.RawSet(idx);
        }

        /// <summary>t[name] = obj, for the table at idx.</summary>
        public static void RegisterObject(RealStatePtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            NativeLua s = LuaDLL.Lua.State(L);
            idx = s.AbsIndex(idx);
            s.PushString(name);
            translator.Push(L, obj);
            s.RawSet(idx);
        }
    }
}

/*
 * Exposes `IxdeZo.Data.PurchaseGoldManager` to Lua through xLua, so Lua scripts can create the
 * manager, call its two purchase actions and read four of its values. `__Register` fills the
 * object's method and getter tables and the class table with the static callbacks below. Each
 * callback finds the translator for the Lua state, takes the C# receiver from stack slot 1, and
 * calls or reads the matching member. A C# exception becomes a Lua error carrying the exception
 * text.
 */
using System;

using UnityEngine;
using XLua;

namespace XLua.CSObjectWrap
{
    public class IxdeZoDataPurchaseGoldManagerWrap 
    {
        /// <summary>
        /// Runs once per Lua state: it builds the instance tables first, between
        /// BeginObjectRegister and EndObjectRegister, and then the class table, because each Begin
        /// call sets up the tables that the later RegisterFunc stack indexes point at.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator _translator = ObjectTranslatorPool.Instance.Find(L);
            // The counts 0, 2, 4, 0 size the metamethod, method, getter and setter tables: two
            // methods, four getters and no setters, so none of the four values can be assigned
            // from Lua.
            Utils.BeginObjectRegister(typeof(IxdeZo.Data.PurchaseGoldManager), L, _translator, 0, 2, 4, 0, -1);
			// Index -3 is the method table and -2 is the getter table left on the stack by
			// BeginObjectRegister.
			Utils.RegisterFunc(L, -3, "BuyOnce", _m_BuyOnce);
			Utils.RegisterFunc(L, -3, "BuyFive", _m_BuyFive);
			Utils.RegisterFunc(L, -2, "BuyOncePrice", _g_get_BuyOncePrice);
			Utils.RegisterFunc(L, -2, "RewardGoldOnce", _g_get_RewardGoldOnce);
			Utils.RegisterFunc(L, -2, "Buy5Price", _g_get_Buy5Price);
			Utils.RegisterFunc(L, -2, "BaseMin", _g_get_BaseMin);
			Utils.EndObjectRegister(typeof(IxdeZo.Data.PurchaseGoldManager), L, _translator, null, null, null, null, null);

			// Uses __CreateInstance as the constructor, with one class field and no static getters
			// or setters.
			Utils.BeginClassRegister(typeof(IxdeZo.Data.PurchaseGoldManager), L, __CreateInstance, 1, 0, 0);
			Utils.RegisterObject(L, _translator, -4, "UnderlyingSystemType", typeof(IxdeZo.Data.PurchaseGoldManager));
			Utils.EndClassRegister(typeof(IxdeZo.Data.PurchaseGoldManager), L, _translator);
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
				// The class table itself is the only stack value when Lua calls the class with no
				// arguments, so PurchaseGoldManager() gives a top of 1 and builds an object.
				// PurchaseGoldManager(5) gives 2 and falls through to the error below.
				if(LuaDLL.Lua.lua_gettop(L) == 1)
				{
					
					IxdeZo.Data.PurchaseGoldManager obj = new IxdeZo.Data.PurchaseGoldManager();
					translator.Push(L, obj);
					
					return 1;
				}
			} 
			catch(System.Exception e) 
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			} 
			return LuaDLL.Lua.luaL_error(L, "invalid arguments to IxdeZo.Data.PurchaseGoldManager constructor!");
		}

		
		/// <summary>
		/// Called as obj:BuyOnce(), so slot 1 holds the object; extra arguments are ignored.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_BuyOnce(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			IxdeZo.Data.PurchaseGoldManager gen_to_be_invoked = (IxdeZo.Data.PurchaseGoldManager)translator.FastGetCSObj(L, 1);
            try {
                
                gen_to_be_invoked.BuyOnce(  );
                
                
                
                // Returning 0 hands no results back to Lua.
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_BuyFive(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			IxdeZo.Data.PurchaseGoldManager gen_to_be_invoked = (IxdeZo.Data.PurchaseGoldManager)translator.FastGetCSObj(L, 1);
            try {
                
                gen_to_be_invoked.BuyFive(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        

        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BuyOncePrice(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
                IxdeZo.Data.PurchaseGoldManager gen_to_be_invoked = (IxdeZo.Data.PurchaseGoldManager)translator.FastGetCSObj(L, 1);
                // xlua_pushinteger gives Lua an integer, while RewardGoldOnce and BaseMin below
                // are pushed with lua_pushnumber as floating-point numbers.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.BuyOncePrice);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // One result, the pushed value, is returned to the Lua field read.
            return 1;
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_RewardGoldOnce(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
                IxdeZo.Data.PurchaseGoldManager gen_to_be_invoked = (IxdeZo.Data.PurchaseGoldManager)translator.FastGetCSObj(L, 1);
                LuaDLL.Lua.lua_pushnumber(L, gen_to_be_invoked.RewardGoldOnce);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Buy5Price(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
                IxdeZo.Data.PurchaseGoldManager gen_to_be_invoked = (IxdeZo.Data.PurchaseGoldManager)translator.FastGetCSObj(L, 1);
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Buy5Price);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BaseMin(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
                IxdeZo.Data.PurchaseGoldManager gen_to_be_invoked = (IxdeZo.Data.PurchaseGoldManager)translator.FastGetCSObj(L, 1);
                LuaDLL.Lua.lua_pushnumber(L, gen_to_be_invoked.BaseMin);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
    }
}

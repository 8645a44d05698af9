/*
 * Exposes `IxdeZo.Data.PurchaseManager` to Lua through xLua, letting scripts create the manager,
 * call its five setup and data methods, read PurchaseValue, and read or replace ProductDic.
 * `__Register` fills the method, getter and setter tables and the class table with the static
 * callbacks below. Each callback takes the receiver from stack slot 1 and converts any argument
 * from slot 2 before calling the C# member. The JSON methods receive `LitJson.JsonData` converted
 * from the Lua value, and SetPurchaseValue narrows a Lua number to float. Any C# exception inside
 * the try becomes a Lua error with the exception text.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using XLua;

namespace XLua.CSObjectWrap
{
    public class IxdeZoDataPurchaseManagerWrap 
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator _translator = ObjectTranslatorPool.Instance.Find(L);
            // The counts 0, 5, 2, 1 give five methods, two getters and one setter. ProductDic sits
            // in both the getter and setter tables, so Lua can read and assign it, while
            // PurchaseValue can only be read.
            Utils.BeginObjectRegister(typeof(IxdeZo.Data.PurchaseManager), L, _translator, 0, 5, 2, 1, -1);
			Utils.RegisterFunc(L, -3, "InitLocalData", _m_InitLocalData);
			Utils.RegisterFunc(L, -3, "InitEventListener", _m_InitEventListener);
			Utils.RegisterFunc(L, -3, "HandleLoginOrRefreshEvent", _m_HandleLoginOrRefreshEvent);
			Utils.RegisterFunc(L, -3, "SetPurchaseValue", _m_SetPurchaseValue);
			Utils.RegisterFunc(L, -3, "LoadPurchaseServerData", _m_LoadPurchaseServerData);
			Utils.RegisterFunc(L, -2, "PurchaseValue", _g_get_PurchaseValue);
			Utils.RegisterFunc(L, -2, "ProductDic", _g_get_ProductDic);
			// Index -1 is the setter table, so obj.ProductDic = value in Lua goes to
			// _s_set_ProductDic.
			Utils.RegisterFunc(L, -1, "ProductDic", _s_set_ProductDic);
			Utils.EndObjectRegister(typeof(IxdeZo.Data.PurchaseManager), L, _translator, null, null, null, null, null);

			Utils.BeginClassRegister(typeof(IxdeZo.Data.PurchaseManager), L, __CreateInstance, 1, 0, 0);
			Utils.RegisterObject(L, _translator, -4, "UnderlyingSystemType", typeof(IxdeZo.Data.PurchaseManager));
			Utils.EndClassRegister(typeof(IxdeZo.Data.PurchaseManager), L, _translator);
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
				// Only a call with no arguments, where the class table is the sole stack value,
				// builds a PurchaseManager; any other argument count reaches the error below.
				if(LuaDLL.Lua.lua_gettop(L) == 1)
				{
					
					IxdeZo.Data.PurchaseManager obj = new IxdeZo.Data.PurchaseManager();
					translator.Push(L, obj);
					
					return 1;
				}
			} 
			catch(System.Exception e) 
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			} 
			return LuaDLL.Lua.luaL_error(L, "invalid arguments to IxdeZo.Data.PurchaseManager constructor!");
		}

		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InitLocalData(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			IxdeZo.Data.PurchaseManager gen_to_be_invoked = (IxdeZo.Data.PurchaseManager)translator.FastGetCSObj(L, 1);
            try {
                
                gen_to_be_invoked.InitLocalData(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InitEventListener(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			IxdeZo.Data.PurchaseManager gen_to_be_invoked = (IxdeZo.Data.PurchaseManager)translator.FastGetCSObj(L, 1);
            try {
                
                gen_to_be_invoked.InitEventListener(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HandleLoginOrRefreshEvent(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			IxdeZo.Data.PurchaseManager gen_to_be_invoked = (IxdeZo.Data.PurchaseManager)translator.FastGetCSObj(L, 1);
            try {
                #region verify param
                // Slot 2 holds the first argument of obj:HandleLoginOrRefreshEvent(data),
                // converted by the translator into a JsonData object before the call.
                LitJson.JsonData gen_param_0 = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData)); 
                
                gen_to_be_invoked.HandleLoginOrRefreshEvent( gen_param_0 );
                #endregion
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetPurchaseValue(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			IxdeZo.Data.PurchaseManager gen_to_be_invoked = (IxdeZo.Data.PurchaseManager)translator.FastGetCSObj(L, 1);
            try {
                #region verify param
                // lua_tonumber returns a double that is cast to float, so a Lua 1.1 arrives as
                // about 1.10000002. A value Lua cannot read as a number gives 0.
                float gen_param_0 = (float)LuaDLL.Lua.lua_tonumber(L, 2); 
                
                gen_to_be_invoked.SetPurchaseValue( gen_param_0 );
                #endregion
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadPurchaseServerData(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			IxdeZo.Data.PurchaseManager gen_to_be_invoked = (IxdeZo.Data.PurchaseManager)translator.FastGetCSObj(L, 1);
            try {
                #region verify param
                // The argument goes through the same JsonData conversion as in
                // HandleLoginOrRefreshEvent before the server data is loaded.
                LitJson.JsonData gen_param_0 = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData)); 
                
                gen_to_be_invoked.LoadPurchaseServerData( gen_param_0 );
                #endregion
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        

        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_PurchaseValue(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
                IxdeZo.Data.PurchaseManager gen_to_be_invoked = (IxdeZo.Data.PurchaseManager)translator.FastGetCSObj(L, 1);
                // translator.Push chooses the Lua representation from the value passed, unlike the
                // fixed integer or number pushes used for primitive fields.
                translator.Push(L, gen_to_be_invoked.PurchaseValue);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ProductDic(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
			
                IxdeZo.Data.PurchaseManager gen_to_be_invoked = (IxdeZo.Data.PurchaseManager)translator.FastGetCSObj(L, 1);
                // The dictionary keyed by string with PurchaseInfo values is pushed as a single C#
                // object, not expanded into a Lua table.
                translator.Push(L, gen_to_be_invoked.ProductDic);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_ProductDic(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PurchaseManager gen_to_be_invoked = (IxdeZo.Data.PurchaseManager)translator.FastGetCSObj(L, 1);
                // For obj.ProductDic = value, slot 2 holds the new value, which the translator
                // converts to Dictionary<string, PurchaseInfo> before it replaces the field.
                gen_to_be_invoked.ProductDic = (System.Collections.Generic.Dictionary<string, IxdeZo.Data.PurchaseInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<string, IxdeZo.Data.PurchaseInfo>));
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // A setter returns no values to Lua.
            return 0;
        }
    }
}

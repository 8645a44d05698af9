/*
 * Connects Lua scripts to an item manager. __Register fills xLua's per-object tables with six
 * method callbacks and a getter and setter for each of two dictionaries, then builds a class table
 * whose call creates a new manager. Each method callback fetches the target object, converts the
 * remaining Lua arguments to C# values, calls the matching manager method and pushes any result
 * back. Only UseItem has overloads, so it alone checks argument count and Lua types before
 * choosing a call. A thrown C# exception becomes a Lua error that carries the exception text.
 */
using System;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Lua binding for IxdeZo.Data.ItemManager. Each callback receives the Lua state and returns
    /// how many results it left on the Lua stack. For instance members, slot 1 always holds the
    /// target object.
    /// </summary>
    public class IxdeZoDataItemManagerWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(IxdeZo.Data.ItemManager);
			// The trailing counts are 0 metamethods, 6 methods, 2 getters and 2 setters, matching
			// the RegisterFunc calls below; they size the tables those calls fill, so keep them in
			// step when a member is added or removed.
			Utils.BeginObjectRegister(type, L, translator, 0, 6, 2, 2);
			
			
			// Each name registered here is the exact key Lua code uses after the colon in
			// obj:Name(...), so renaming an entry breaks existing Lua callers even if the C#
			// method is unchanged.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitLocalData", _m_InitLocalData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetItemInfoByID", _m_GetItemInfoByID);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetItemNumById", _m_GetItemNumById);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddItemByID", _m_AddItemByID);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UseItem", _m_UseItem);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadChooseRewardList", _m_LoadChooseRewardList);
			
			
			// A getter and a setter share each name, so reading mgr.AllItemDic runs the getter and
			// assigning to it runs the setter.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "AllItemDic", _g_get_AllItemDic);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ChooseRewardDic", _g_get_ChooseRewardDic);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "AllItemDic", _s_set_AllItemDic);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ChooseRewardDic", _s_set_ChooseRewardDic);
            
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The class table gets __CreateInstance as its constructor and room for one class
		    // field, the UnderlyingSystemType entry added next, with no static getters or setters.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			// -4 reaches the class table beneath the other tables that BeginClassRegister pushed,
			// so the Type is stored as a field of the class table itself.
			Utils.RegisterObject(L, translator, -4, "UnderlyingSystemType", type);
			
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		/// <summary>
		/// Builds a new ItemManager with its parameterless constructor and pushes it as the single
		/// result.
		/// </summary>
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            try {
				// When Lua calls the class table, slot 1 holds that table, so a top of exactly 1
				// means no arguments; passing any argument skips this branch and ends in the
				// invalid-arguments error.
				if (LuaAPI.lua_gettop(L) == 1)
				{
					
					IxdeZo.Data.ItemManager gen_ret = new IxdeZo.Data.ItemManager();
					translator.Push(L, gen_ret);
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// luaL_error raises a Lua error instead of returning normally, so this return only
				// satisfies the C# signature; the message embeds the exception's full string form.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.ItemManager constructor!");
            
        }
        
		
        
		
        
        /// <summary>
        /// Calls InitLocalData with no arguments and leaves nothing on the stack; the stack size is
        /// never checked, so extra Lua arguments are ignored.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitLocalData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
            
		    try {
            
                {
                    
                    gen_to_be_invoked.InitLocalData(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetItemInfoByID(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
            
		    try {
            
                {
                    // Slot 2 is read as an integer without checking its Lua type, since this
                    // method has a single overload and needs no dispatch.
                    int __id = LuaAPI.xlua_tointeger(L, 2);
                    
                        IxdeZo.Data.ItemInfo gen_ret = gen_to_be_invoked.GetItemInfoByID( __id );
                        // ItemInfo is a C# object, so it goes through the translator's generic
                        // Push rather than a primitive push.
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetItemNumById(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
            
		    try {
            
                {
                    int __id = LuaAPI.xlua_tointeger(L, 2);
                    
                        // The count is a C# int and goes back through the direct integer push,
                        // giving Lua a plain number.
                        int gen_ret = gen_to_be_invoked.GetItemNumById( __id );
                        LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddItemByID(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
            
		    try {
            
                {
                    // All three arguments are read by position with no count or type checks: id
                    // from slot 2, amount from slot 3, and slot 4 converted by the translator into
                    // the RewardSourceType enum.
                    int _id = LuaAPI.xlua_tointeger(L, 2);
                    int _AddNum = LuaAPI.xlua_tointeger(L, 3);
                    IxdeZo.Data.RewardSourceType _sourceType;translator.Get(L, 4, out _sourceType);
                    
                    gen_to_be_invoked.AddItemByID( _id, _AddNum, _sourceType );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UseItem(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
            
		    // The count includes the target, so mgr:UseItem(id, num) gives 3 and mgr:UseItem(info)
		    // gives 2.
		    int gen_param_count = LuaAPI.lua_gettop(L);
            
		    try {
            
                // Branches are tried in order and the first match wins. For example,
                // mgr:UseItem(5, 2) has numbers in slots 2 and 3 and takes this branch, while
                // mgr:UseItem(info, 2) fails here because slot 2 is not a number and falls to the
                // next test.
                if(gen_param_count == 3&& LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER) 
                {
                    int _id = LuaAPI.xlua_tointeger(L, 2);
                    int _num = LuaAPI.xlua_tointeger(L, 3);
                    
                    gen_to_be_invoked.UseItem( _id, _num );
                    
                    
                    
                    return 0;
                }
                if(gen_param_count == 3&& translator.Assignable<IxdeZo.Data.ItemInfo>(L, 2)&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER) 
                {
                    IxdeZo.Data.ItemInfo _info = (IxdeZo.Data.ItemInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.ItemInfo));
                    int _num = LuaAPI.xlua_tointeger(L, 3);
                    
                    gen_to_be_invoked.UseItem( _info, _num );
                    
                    
                    
                    return 0;
                }
                // A single ItemInfo argument selects the one-parameter overload; a single number
                // matches no branch.
                if(gen_param_count == 2&& translator.Assignable<IxdeZo.Data.ItemInfo>(L, 2)) 
                {
                    IxdeZo.Data.ItemInfo _info = (IxdeZo.Data.ItemInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.ItemInfo));
                    
                    gen_to_be_invoked.UseItem( _info );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Reached only when no branch matched, for example three values with a non-number in
            // slot 3, or a call with no arguments.
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.ItemManager.UseItem!");
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_LoadChooseRewardList(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
            
		    try {
            
                {
                    
                    gen_to_be_invoked.LoadChooseRewardList(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AllItemDic(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
                // The getter fetches the target inside the try, so a failed lookup or cast is also
                // reported as a c# exception error.
                translator.Push(L, gen_to_be_invoked.AllItemDic);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Returning 1 after the try means only the success path reports a value; the error
            // path leaves through luaL_error.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ChooseRewardDic(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.ChooseRewardDic);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_AllItemDic(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
                // The translator converts slot 2 to Dictionary<int, ItemInfo>, and the assignment
                // replaces the whole member rather than merging entries into the existing
                // dictionary.
                gen_to_be_invoked.AllItemDic = (System.Collections.Generic.Dictionary<int, IxdeZo.Data.ItemInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, IxdeZo.Data.ItemInfo>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // An assignment yields no Lua value, so the setter reports zero results.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ChooseRewardDic(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.ItemManager gen_to_be_invoked = (IxdeZo.Data.ItemManager)translator.FastGetCSObj(L, 1);
                // Follows the same pattern as the AllItemDic setter, here for a dictionary keyed
                // by int whose values are lists of CommonRewardData.
                gen_to_be_invoked.ChooseRewardDic = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}

/*
 * Connects Lua scripts to jewel data objects. __Register fills xLua's object tables with one
 * EquipJewel callback, fourteen getters and two setters, then gives the class table a
 * parameterless constructor. Each getter reads one member from the target and pushes it with a
 * call chosen for its C# type: the integer push, the string push, a dedicated helper for each of
 * the two enum members, or the translator's generic push for the rest. EquipJewel has two
 * overloads, chosen by argument count and type. Every callback turns a thrown C# exception into a
 * Lua error carrying the exception text.
 */
using System;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Lua binding for IxdeZo.Data.JewelBaseInfo. It exposes one method and fourteen readable
    /// members; only the two text keys can be written from Lua.
    /// </summary>
    public class IxdeZoDataJewelBaseInfoWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(IxdeZo.Data.JewelBaseInfo);
			// The counts 0, 1, 14 and 2 match the metamethods, methods, getters and setters
			// registered below; they size those tables, so change them together with the
			// registrations.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 14, 2);
			
			
			// Both EquipJewel overloads share this single entry and are told apart inside the
			// callback.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "EquipJewel", _m_EquipJewel);
			
			
			// Id and Level use the integer push, while FinalValue, JewelskillId, Price and Power
			// go through the generic translator push, so their Lua form follows their C# types.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Id", _g_get_Id);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Level", _g_get_Level);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "FinalValue", _g_get_FinalValue);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Name", _g_get_Name);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShowDescribe", _g_get_ShowDescribe);
            // The two enum members are pushed by translator helpers named after their enum types,
            // not by the generic push.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "JewelEffectlType", _g_get_JewelEffectlType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ThisJewelType", _g_get_ThisJewelType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "JewelskillId", _g_get_JewelskillId);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Price", _g_get_Price);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Power", _g_get_Power);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LocalName", _g_get_LocalName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LocalDes", _g_get_LocalDes);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LocalNameTag", _g_get_LocalNameTag);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LocalDesTag", _g_get_LocalDesTag);
            
			// Setter entries exist only for the two tag strings; every other member registered
			// above has a getter and no setter.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "LocalNameTag", _s_set_LocalNameTag);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LocalDesTag", _s_set_LocalDesTag);
            
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // One class field, UnderlyingSystemType, and no static getters or setters.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			// -4 reaches the class table beneath the tables BeginClassRegister pushed, so the Type
			// object becomes a field of the class table.
			Utils.RegisterObject(L, translator, -4, "UnderlyingSystemType", type);
			
            Utils.EndClassRegister(type, L, translator);
        }
        
		
		/// <summary>
		/// Creates a JewelBaseInfo for Lua, and only through the parameterless constructor.
		/// </summary>
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            try {
				// Slot 1 is the class table when Lua calls it, so a top of 1 means no arguments; a
				// call with any argument ends in the invalid-arguments error.
				if (LuaAPI.lua_gettop(L) == 1)
				{
					
					IxdeZo.Data.JewelBaseInfo gen_ret = new IxdeZo.Data.JewelBaseInfo();
					translator.Push(L, gen_ret);
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.JewelBaseInfo constructor!");
            
        }
        
		
        
		
        
        /// <summary>
        /// Routes a Lua call to one of two EquipJewel overloads and leaves no results on the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_EquipJewel(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
            
		    // The count includes the target: obj:EquipJewel(list) gives 2 and obj:EquipJewel(pos,
		    // index) gives 3, so the count alone separates the two overloads.
		    int gen_param_count = LuaAPI.lua_gettop(L);
            
		    try {
            
                // A two-value call must carry, in slot 2, something the translator can assign to
                // List<JewelBaseInfo>; any other single argument matches neither branch.
                if(gen_param_count == 2&& translator.Assignable<System.Collections.Generic.List<IxdeZo.Data.JewelBaseInfo>>(L, 2)) 
                {
                    System.Collections.Generic.List<IxdeZo.Data.JewelBaseInfo> _equips = (System.Collections.Generic.List<IxdeZo.Data.JewelBaseInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.JewelBaseInfo>));
                    
                    gen_to_be_invoked.EquipJewel( _equips );
                    
                    
                    
                    return 0;
                }
                // Three values select the position overload: slot 2 must be assignable to the
                // EquipPos enum and slot 3 must be a Lua number. For example, obj:EquipJewel(pos,
                // 2) passes both checks and index becomes 2.
                if(gen_param_count == 3&& translator.Assignable<IxdeZo.Data.EquipPos>(L, 2)&& LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER) 
                {
                    // The enum is read through translator.Get into an out variable, the same route
                    // the item manager's AddItemByID binding uses for its source type.
                    IxdeZo.Data.EquipPos _pos;translator.Get(L, 2, out _pos);
                    int _index = LuaAPI.xlua_tointeger(L, 3);
                    
                    gen_to_be_invoked.EquipJewel( _pos, _index );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Reached when neither pattern matches, such as a non-number in slot 3, four values,
            // or no arguments at all.
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.JewelBaseInfo.EquipJewel!");
        }
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Id(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Every getter fetches the target inside its try, so a failed lookup or cast in
                // slot 1 is also reported as a c# exception error.
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.Id);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // One value was pushed, so the getter reports one result; the error path never reaches
            // this return.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Level(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.Level);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_FinalValue(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // FinalValue goes through the generic Push, so its Lua form follows its C# type
                // rather than being forced to an integer or string.
                translator.Push(L, gen_to_be_invoked.FinalValue);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Name(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // lua_pushstring hands Lua the Name text as a Lua string value.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.Name);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ShowDescribe(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.ShowDescribe);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_JewelEffectlType(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // The helper is named after the enum type JewelEffectType, not after the member
                // JewelEffectlType, so renaming the member does not change which helper is called.
                translator.PushIxdeZoDataJewelEffectType(L, gen_to_be_invoked.JewelEffectlType);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ThisJewelType(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // ThisJewelType uses the JewelType helper, following the same dedicated-enum
                // route.
                translator.PushIxdeZoDataJewelType(L, gen_to_be_invoked.ThisJewelType);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_JewelskillId(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // Unlike Id, JewelskillId goes through the generic push, so its Lua form follows
                // its C# type.
                translator.Push(L, gen_to_be_invoked.JewelskillId);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Price(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Price);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Power(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Power);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_LocalName(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // LocalName and LocalDes are pushed as strings like the other text members and
                // have no setter entries.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.LocalName);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_LocalDes(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.LocalDes);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_LocalNameTag(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // The tag getters pair with the setters below, so Lua can read back a tag it has
                // assigned.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.LocalNameTag);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_LocalDesTag(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.LocalDesTag);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_LocalNameTag(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // Slot 2 holds the assigned value; lua_tostring converts it, and the result is
                // written straight to LocalNameTag.
                gen_to_be_invoked.LocalNameTag = LuaAPI.lua_tostring(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // An assignment yields no Lua value, so the setter reports zero results.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_LocalDesTag(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.JewelBaseInfo gen_to_be_invoked = (IxdeZo.Data.JewelBaseInfo)translator.FastGetCSObj(L, 1);
                // Same conversion as the LocalNameTag setter, here writing LocalDesTag.
                gen_to_be_invoked.LocalDesTag = LuaAPI.lua_tostring(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}

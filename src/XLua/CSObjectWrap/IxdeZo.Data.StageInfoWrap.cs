/*
 * Exposes a StageInfo data object to Lua scripts under xLua. __Register fills the object's
 * metatable with three method callbacks, twenty-six property getters and five setters, then builds
 * a class table whose constructor is __CreateInstance. Each callback looks up the ObjectTranslator
 * for the Lua state, reads its arguments from the Lua stack, forwards them to StageInfo and pushes
 * any result back. Numbers, booleans and strings cross as Lua primitives, while lists, the
 * genius-fragment result and the equipment dictionary travel through the translator as objects. A
 * .NET exception raised inside a callback's try block becomes a Lua error instead of escaping into
 * native code. __Register has to run for a Lua state before any script touches these members.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using System;
using System.Collections.Generic;
using XLua;

namespace XLua.CSObjectWrap { 
    /// <summary>
    /// This class binds IxdeZo.Data.StageInfo to Lua. Each callback reads the StageInfo instance
    /// from stack slot 1 and returns the number of values it pushed.
    /// </summary>
    public class IxdeZoDataStageInfoWrap 
    {
        /// <summary>
        /// Runs once per Lua state. It fills the instance metatable first and then the class table,
        /// and each Begin call is closed by its matching End call before the next phase starts.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
            // The pool maps each Lua state to its translator, so callbacks repeat this lookup
            // instead of holding a translator of their own.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The values 3, 26 and 5 equal the number of method, getter and setter registrations
			// below. Adding or removing a registration means changing the matching count here as
			// well.
			Utils.BeginObjectRegister(typeof(IxdeZo.Data.StageInfo), L, translator, 0, 3, 26, 5, -1);
			
			
            
			// The string is the name Lua code uses to call the method, as in
			// stage:GetSomeMonsters(). Renaming the string renames the member for Lua only, not
			// for C#.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetSomeMonsters", _m_GetSomeMonsters);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetBoss", _m_GetBoss);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "TryGetBossDropGeniusFrag", _m_TryGetBossDropGeniusFrag);
			
			
			// Reading a property from Lua dispatches on these names. A property listed here but
			// not among the setters, such as ID, has no write path from Lua.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "ID", _g_get_ID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Name", _g_get_Name);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SceneID", _g_get_SceneID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MinMonNum", _g_get_MinMonNum);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MaxMonNum", _g_get_MaxMonNum);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MonId1", _g_get_MonId1);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MonId2", _g_get_MonId2);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BossId", _g_get_BossId);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MonLevel", _g_get_MonLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "EDropLevel", _g_get_EDropLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BossDropMetalNum", _g_get_BossDropMetalNum);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BossDropGeniusId", _g_get_BossDropGeniusId);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BossDropGeniusChance", _g_get_BossDropGeniusChance);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ExpPerMin", _g_get_ExpPerMin);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GoldPerMin", _g_get_GoldPerMin);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BossIconName", _g_get_BossIconName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ClearGoldBonus", _g_get_ClearGoldBonus);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ClearExpBonus", _g_get_ClearExpBonus);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "RecomPower", _g_get_RecomPower);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsBossStage", _g_get_IsBossStage);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LocalName", _g_get_LocalName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "DropRewardID1", _g_get_DropRewardID1);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "DropRewardID2", _g_get_DropRewardID2);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "DropRewardID3", _g_get_DropRewardID3);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "EquipDropNumDic", _g_get_EquipDropNumDic);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "NameTag", _g_get_NameTag);
            
			// Only these five properties accept assignment from Lua. Every other StageInfo
			// property is read-only on the Lua side.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "DropRewardID1", _s_set_DropRewardID1);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "DropRewardID2", _s_set_DropRewardID2);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "DropRewardID3", _s_set_DropRewardID3);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "EquipDropNumDic", _s_set_EquipDropNumDic);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "NameTag", _s_set_NameTag);
            
			Utils.EndObjectRegister(typeof(IxdeZo.Data.StageInfo), L, translator, null, null,
			    null, null, null);

		    // Registers __CreateInstance as the constructor. The 1 matches the single class-level
		    // field registered on the next line, and the two zeros mean no static getters or
		    // setters.
		    Utils.BeginClassRegister(typeof(IxdeZo.Data.StageInfo), L, __CreateInstance, 1, 0, 0);
			// Lets Lua code reach the System.Type of StageInfo through the class table, for
			// example to pass it to APIs that expect a type.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.StageInfo));
			
			// Closes the class registration begun above. After this, Lua scripts can call the
			// constructor and read UnderlyingSystemType.
			Utils.EndClassRegister(typeof(IxdeZo.Data.StageInfo), L, translator);
        }

        /// <summary>
        /// Marks the static method as a callback that native Lua code may invoke through a function
        /// pointer, which ahead-of-time compiled platforms need for such callbacks.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Calling the class table passes that table itself in slot 1, so a stack top of 2
                // means exactly one constructor argument. For example, StageInfo(data) gives top 2
                // and constructs an instance, while StageInfo() gives top 1 and StageInfo(data, 5)
                // gives top 3, so both fall through to the invalid-arguments error below. Slot 2
                // must also be assignable to StageData.
                if(LuaAPI.lua_gettop(L) == 2 && translator.Assignable<IxdeZo.Data.StageData>(L, 2))
				{
					// The Assignable check has already passed, so this conversion is expected to
					// produce a StageData. Any failure it raises is still caught below.
					IxdeZo.Data.StageData data = (IxdeZo.Data.StageData)translator.GetObject(L, 2, typeof(IxdeZo.Data.StageData));
					var gen_ret = new IxdeZo.Data.StageInfo(data);
					// The new instance goes back to Lua through the translator, and the 1 tells
					// Lua that a single value was returned.
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            } catch(Exception gen_e) {
                // The full exception text, including its stack trace, becomes the Lua error
                // message. The Lua caller therefore sees a script error instead of a .NET
                // exception crossing into native code.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached whenever the argument count or type check fails, and also when the check
            // throws nothing but does not match.
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.StageInfo constructor!");
            
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetSomeMonsters(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Lua calls methods with colon syntax, so slot 1 holds the StageInfo receiver. This
            // fetch sits before the try block, unlike the one in the property getters.
            IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
            try {
            
			
                {
                    
                        // Takes no arguments beyond the receiver. The stack top is never checked,
                        // so any extra values passed from Lua are ignored.
                        System.Collections.Generic.List<IxdeZo.Data.MonsterInfo> gen_ret = gen_to_be_invoked.GetSomeMonsters(  );
                        // A list has no direct Lua primitive form, so it is pushed through the
                        // translator as an object.
                        translator.Push(L, gen_ret);
                    
                    
                    
                    // Exactly one value, the list, is returned to Lua.
                    return 1;
                }
                
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetBoss(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
            try {
            
			
                {
                    
                        // GetBoss also returns a List of MonsterInfo rather than a single monster,
                        // so Lua receives a list object here too.
                        System.Collections.Generic.List<IxdeZo.Data.MonsterInfo> gen_ret = gen_to_be_invoked.GetBoss(  );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    // One return value, matching the single push above.
                    return 1;
                }
                
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_TryGetBossDropGeniusFrag(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
            try {
            
			    // Follows Lua truthiness: only nil and false read as false. Passing 0 or an empty
			    // string yields true, and omitting the argument reads slot 2 as none, which yields
			    // false.
			    bool _fragMax = LuaAPI.lua_toboolean(L, 2);
				
                    
                        // The flag is the only argument handed to StageInfo. Lua receives whatever
                        // GeniusInfo comes back.
                        IxdeZo.Data.GeniusInfo gen_ret = gen_to_be_invoked.TryGetBossDropGeniusFrag( _fragMax );
                        // The GeniusInfo result is pushed through the translator as an object, not
                        // as a primitive.
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            catch (System.Exception gen_e) {
                // Failures from the call or the push become a Lua error carrying the exception
                // text.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ID(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // In the getters the receiver fetch sits inside the try, so a failed cast here is
                // reported as a Lua error.
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // xlua_pushinteger hands Lua an integer, so ID arrives in Lua with no fractional
                // part.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.ID);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Only the normal path reaches this return, since the catch block returns on its own.
            // The one value pushed inside the try is the getter's result.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Name(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // The string is pushed as a Lua string. Later changes to the Lua value do not
                // affect StageInfo, because Lua strings are immutable.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.Name);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_SceneID(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // SceneID reaches Lua as an integer, like the other whole-number stage fields.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.SceneID);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MinMonNum(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // MinMonNum is pushed the same way as MaxMonNum below, so Lua code comparing the
                // two compares plain integers.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.MinMonNum);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MaxMonNum(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // MaxMonNum is read fresh from the instance on every Lua access, so no value is
                // cached in the wrapper.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.MaxMonNum);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MonId1(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // MonId1 is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.MonId1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MonId2(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // MonId2 is pushed as a Lua integer, in the same way as MonId1.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.MonId2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BossId(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // BossId is pushed as a Lua integer and is separate from the GetBoss method above.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.BossId);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MonLevel(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // MonLevel is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.MonLevel);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_EDropLevel(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // EDropLevel is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.EDropLevel);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BossDropMetalNum(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // BossDropMetalNum is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.BossDropMetalNum);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BossDropGeniusId(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // BossDropGeniusId is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.BossDropGeniusId);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BossDropGeniusChance(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // lua_pushnumber pushes a floating-point Lua number, so a fractional chance such
                // as 0.25 reaches Lua without rounding, unlike the integer pushes around it.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.BossDropGeniusChance);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ExpPerMin(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // ExpPerMin is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.ExpPerMin);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_GoldPerMin(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // GoldPerMin is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.GoldPerMin);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BossIconName(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // BossIconName is pushed as a Lua string.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.BossIconName);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ClearGoldBonus(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // ClearGoldBonus is pushed as a floating-point Lua number, so any fractional part
                // is kept.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.ClearGoldBonus);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ClearExpBonus(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // ClearExpBonus is pushed the same way as ClearGoldBonus, so any fractional part
                // is kept.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.ClearExpBonus);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_RecomPower(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // RecomPower is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.RecomPower);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsBossStage(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // Pushed as a real Lua boolean, so Lua code can test it directly in an if
                // statement.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsBossStage);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_LocalName(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // LocalName is pushed as a Lua string, separate from Name above.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.LocalName);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_DropRewardID1(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // DropRewardID1 is read here and written by _s_set_DropRewardID1. Both use the Lua
                // integer conversion.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.DropRewardID1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_DropRewardID2(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // DropRewardID2 is the readable half of a read-write pair.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.DropRewardID2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_DropRewardID3(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // DropRewardID3 is the readable half of a read-write pair.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.DropRewardID3);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_EquipDropNumDic(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // A dictionary has no Lua primitive form, so it goes through the translator as an
                // object, as the list results do.
                translator.Push(L, gen_to_be_invoked.EquipDropNumDic);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_NameTag(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // NameTag is pushed as a Lua string and is one of the writable string properties.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.NameTag);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_DropRewardID1(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // In a setter, slot 1 is the receiver and slot 2 is the value on the right of the
                // Lua assignment. The value is converted to an integer before the assignment.
                gen_to_be_invoked.DropRewardID1 = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // A setter returns no values to Lua, so the count is 0 rather than 1.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_DropRewardID2(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // Same pattern as DropRewardID1: slot 2 is converted to an integer and stored on
                // the instance.
                gen_to_be_invoked.DropRewardID2 = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_DropRewardID3(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // Same pattern for the third reward id. Writes from Lua take effect on the shared
                // C# instance right away.
                gen_to_be_invoked.DropRewardID3 = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_EquipDropNumDic(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // The translator converts slot 2 to a Dictionary keyed by EquipColor with float
                // values. If the conversion or the cast fails, the exception becomes a Lua error
                // and the property keeps its old value.
                gen_to_be_invoked.EquipDropNumDic = (System.Collections.Generic.Dictionary<IxdeZo.Data.EquipColor, float>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<IxdeZo.Data.EquipColor, float>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_NameTag(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageInfo gen_to_be_invoked = (IxdeZo.Data.StageInfo)translator.FastGetCSObj(L, 1);
                // lua_tostring reads slot 2 as a string, and the result replaces NameTag on the C#
                // instance.
                gen_to_be_invoked.NameTag = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Like the other setters, returns 0 because nothing is pushed for Lua.
            return 0;
        }
        
	}
}

/*
 * Exposes IxdeZo.Data.EDTotalRankManager to Lua through xLua. __Register fills three lookup tables
 * for instances (11 methods, 18 property getters and 18 property setters) and a class table whose
 * call goes to __CreateInstance, so Lua can construct a manager, call obj:GetPowerRank() and read
 * or assign obj.PowerRank. Each callback looks up the ObjectTranslator for the Lua state L,
 * unpacks the stack with it, makes one call or property access on the manager, and returns how
 * many values it pushed: 1 for getters and the constructor, 0 for methods and setters. The
 * callbacks are private and referenced only by __Register, so Lua can reach them only after
 * __Register has run for that state.
 */
using System;
using System.Collections.Generic;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Lua binding for IxdeZo.Data.EDTotalRankManager. Every callback takes the manager as argument
    /// 1 (self) and reads any further inputs from index 2 onward. A C# exception is turned into a
    /// Lua error instead of crossing the native boundary.
    /// </summary>
    public class IxdeZoDataEDTotalRankManagerWrap
    {
        /// <summary>
        /// Carries no state: every other member is static and works only from the Lua state it
        /// receives, so this constructor has nothing to set up.
        /// </summary>
        public IxdeZoDataEDTotalRankManagerWrap() { }
        
		
        /// <summary>
        /// Installs the binding into Lua state L in two halves. The object half
        /// (BeginObjectRegister to EndObjectRegister) fills the tables used when Lua touches an
        /// instance. The class half (BeginClassRegister to EndClassRegister) fills the table Lua
        /// holds for the type itself. Each Begin is closed by its End before the next half starts.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
            // Resolves the translator tied to L. The same translator is passed to both
            // registration halves, and each callback later finds it again through the same pool
            // lookup.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The arguments 0, 11, 18, 18 match the registrations that follow: no metamethods, 11
            // RegisterFunc calls under METHOD_IDX, 18 under GETTER_IDX and 18 under SETTER_IDX.
            // Adding or removing a member means keeping these counts in step. The final -1 is
            // passed as the type id.
            Utils.BeginObjectRegister(typeof(IxdeZo.Data.EDTotalRankManager), L, translator, 0, 11, 18, 18, -1);
            
            // Method entries. Lua reaches them with colon syntax, so obj:InitLocalData() places
            // obj at stack index 1, where each _m_ callback reads its receiver.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitLocalData", _m_InitLocalData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitEventListener", _m_InitEventListener);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnServerMessage", _m_OnServerMessage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ResetRankData", _m_ResetRankData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetPowerRank", _m_GetPowerRank);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetActivityPowerRank", _m_GetActivityPowerRank);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetStageRank", _m_GetStageRank);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetBonusRank", _m_GetBonusRank);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetPvpDamageRank", _m_GetPvpDamageRank);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetGuildPowerRank", _m_GetGuildPowerRank);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetGuildBattleRank", _m_GetGuildBattleRank);
            
			
            // Getter entries, one per readable member. Evaluating obj.PowerRank in Lua runs the
            // matching callback with obj at index 1, and the single value that callback pushes
            // becomes the result of the expression.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TotalPowerRefreshTime", _g_get_TotalPowerRefreshTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TotalStageRefreshTime", _g_get_TotalStageRefreshTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TotalBonusRefreshTime", _g_get_TotalBonusRefreshTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TotalPvpDamageRefreshTime", _g_get_TotalPvpDamageRefreshTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GuildTotalPowerRefreshTime", _g_get_GuildTotalPowerRefreshTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GuildBattleRefreshTime", _g_get_GuildBattleRefreshTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ActivityPowerRefreshTime", _g_get_ActivityPowerRefreshTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PowerRankRewardInfo", _g_get_PowerRankRewardInfo);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PvpDamageRewardInfo", _g_get_PvpDamageRewardInfo);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PowerRank", _g_get_PowerRank);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ActivityPowerRank", _g_get_ActivityPowerRank);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "StageRank", _g_get_StageRank);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BonusRank", _g_get_BonusRank);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PvpDamageRank", _g_get_PvpDamageRank);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GuildTotalPowerRank", _g_get_GuildTotalPowerRank);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GuildBattleRank", _g_get_GuildBattleRank);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MyGuild", _g_get_MyGuild);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MyGuildBattleInfo", _g_get_MyGuildBattleInfo);
            
            // Setter entries mirror the 18 getters name for name, so every readable member is also
            // writable from Lua. An assignment obj.PowerRank = v runs the callback, which reads v
            // from index 2.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TotalPowerRefreshTime", _s_set_TotalPowerRefreshTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TotalStageRefreshTime", _s_set_TotalStageRefreshTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TotalBonusRefreshTime", _s_set_TotalBonusRefreshTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TotalPvpDamageRefreshTime", _s_set_TotalPvpDamageRefreshTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GuildTotalPowerRefreshTime", _s_set_GuildTotalPowerRefreshTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GuildBattleRefreshTime", _s_set_GuildBattleRefreshTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ActivityPowerRefreshTime", _s_set_ActivityPowerRefreshTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PowerRankRewardInfo", _s_set_PowerRankRewardInfo);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PvpDamageRewardInfo", _s_set_PvpDamageRewardInfo);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PowerRank", _s_set_PowerRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ActivityPowerRank", _s_set_ActivityPowerRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "StageRank", _s_set_StageRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "BonusRank", _s_set_BonusRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PvpDamageRank", _s_set_PvpDamageRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GuildTotalPowerRank", _s_set_GuildTotalPowerRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GuildBattleRank", _s_set_GuildBattleRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MyGuild", _s_set_MyGuild);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MyGuildBattleInfo", _s_set_MyGuildBattleInfo);
            
			
			// Closes the object tables. The null arguments add no custom metamethods or fallback
			// index handlers, so instance lookups are served by the 47 entries registered above.
			Utils.EndObjectRegister(typeof(IxdeZo.Data.EDTotalRankManager), L, translator, null, null,
			    null, null, null);

			// __CreateInstance becomes the handler for calling the class table. The 1 counts the
			// single class field registered next, and the two zeros mean this type has no static
			// getters or setters.
			Utils.BeginClassRegister(typeof(IxdeZo.Data.EDTotalRankManager), L, __CreateInstance, 1, 0, 0);
			// The one class field: Lua can read UnderlyingSystemType from the class table to get
			// the System.Type of EDTotalRankManager.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.EDTotalRankManager));
			
			
			Utils.EndClassRegister(typeof(IxdeZo.Data.EDTotalRankManager), L, translator);
        }

        /// <summary>
        /// Constructor callback. Only the parameterless constructor is exposed, so any call that
        /// carries arguments ends in the invalid-arguments error below.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // When the class table is called, that table is itself the first stack value, so a
                // top of 1 means no user arguments. Calling it with () gives top 1 and builds an
                // instance. Calling it with (5) gives top 2, skips this branch and falls through
                // to the error at the end.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    IxdeZo.Data.EDTotalRankManager __cl_gen_ret = new IxdeZo.Data.EDTotalRankManager();
                    // Pushes the new manager onto the stack. Returning 1 tells Lua that one
                    // result, the instance, is waiting there.
                    translator.Push(L, __cl_gen_ret);
                    return 1;
                }
                
            } catch(System.Exception __gen_e) {
                // A throwing constructor becomes a Lua error. Its text is the prefix plus the
                // exception's ToString, which in .NET includes the exception type, message and
                // stack trace.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            // Reached only when the argument count was not 1. The message names the type, so the
            // Lua error shows which constructor was called wrongly.
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to IxdeZo.Data.EDTotalRankManager constructor!");
            
        }
        
        
        /// <summary>
        /// Calls InitLocalData on the manager at index 1. No stack slot past index 1 is read, so
        /// extra Lua arguments are ignored, and nothing is pushed back.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitLocalData(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Index 1 holds the receiver from the colon call. The translator's object for that
            // slot is cast straight to EDTotalRankManager for the call below.
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.InitLocalData(  );
                    
                    
                    
                    // Zero results: in Lua the call returns nothing, whatever InitLocalData does
                    // internally.
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Invokes InitEventListener on self with no arguments and returns no values to Lua. Like
        /// InitLocalData it uses only the receiver, and an exception thrown inside it reaches Lua
        /// as an error with the exception text.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitEventListener(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.InitEventListener(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// The only method here that takes inputs: a string at index 2 and a LitJson.JsonData at
        /// index 3, passed in that order to OnServerMessage. Lua calls it as
        /// obj:OnServerMessage(msg, data).
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnServerMessage(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    // lua_tostring follows Lua's rule for the value at index 2. A string is read
                    // as is and a number is converted to its text form. For other values such as
                    // nil it yields no text, which arrives here as null and is passed on
                    // unchanged.
                    string serverMessage = LuaAPI.lua_tostring(L, 2);
                    // GetObject converts the value at index 3 to JsonData. The cast accepts null,
                    // so a null result reaches OnServerMessage without any check in this wrapper.
                    LitJson.JsonData data = (LitJson.JsonData)translator.GetObject(L, 3, typeof(LitJson.JsonData));
                    
                    // Arguments go over in stack order: the message text first, then the JSON
                    // payload.
                    gen_to_be_invoked.OnServerMessage( serverMessage, data );
                    
                    
                    
                    // Pushes no results, so the Lua caller receives nothing back from
                    // OnServerMessage.
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Runs ResetRankData on self. It takes no arguments and gives no Lua return values. An
        /// exception from the reset comes back as a Lua error carrying the exception text.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ResetRankData(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.ResetRankData(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Forwards a bare GetPowerRank() call. The callback returns 0, so Lua gets nothing back
        /// from it. From Lua, rank contents can be read only through getters such as PowerRank.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetPowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.GetPowerRank(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Same shape as GetPowerRank, for GetActivityPowerRank: self is the only input and no
        /// values are pushed. Any list contents are read from Lua through the ActivityPowerRank
        /// getter.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetActivityPowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.GetActivityPowerRank(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Calls GetStageRank with no arguments. Lua receives no result, and any argument passed
        /// after self is left unread on the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetStageRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.GetStageRank(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Calls GetBonusRank on self. It pushes nothing, so in Lua local r = obj:GetBonusRank()
        /// leaves r nil.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetBonusRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.GetBonusRank(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Calls GetPvpDamageRank with no arguments and returns nothing to Lua. The PvpDamageRank
        /// getter is the Lua-side way to see that list.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetPvpDamageRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.GetPvpDamageRank(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Calls GetGuildPowerRank. Note that Lua sees this method name, while the related list
        /// getter is named GuildTotalPowerRank. The call takes no arguments and pushes no values.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetGuildPowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.GetGuildPowerRank(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        /// <summary>
        /// Calls GetGuildBattleRank on self with no arguments and returns zero values. An exception
        /// from the call is turned into a Lua error instead of a return.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetGuildBattleRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
            
            try {
                
                {
                    
                    gen_to_be_invoked.GetGuildBattleRank(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads TotalPowerRefreshTime, a System.DateTime as its setter shows, and pushes it as the
        /// single result. The receiver lookup is inside the try, so a failure there also becomes a
        /// Lua error.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_TotalPowerRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.TotalPowerRefreshTime);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            // Returning 1 makes the pushed value the value of obj.TotalPowerRefreshTime in Lua.
            return 1;
        }
        
        /// <summary>
        /// Pushes TotalStageRefreshTime, another System.DateTime, as the one result of reading
        /// obj.TotalStageRefreshTime.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_TotalStageRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.TotalStageRefreshTime);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes TotalBonusRefreshTime (System.DateTime). Reads have no side effects in this
        /// wrapper beyond the property access itself.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_TotalBonusRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.TotalBonusRefreshTime);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes TotalPvpDamageRefreshTime, a System.DateTime, as the single returned value.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_TotalPvpDamageRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.TotalPvpDamageRefreshTime);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes GuildTotalPowerRefreshTime (System.DateTime). It pairs by name with the
        /// GuildTotalPowerRank list getter.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_GuildTotalPowerRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.GuildTotalPowerRefreshTime);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes GuildBattleRefreshTime, a System.DateTime, which sits beside the GuildBattleRank
        /// list getter.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_GuildBattleRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.GuildBattleRefreshTime);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes ActivityPowerRefreshTime (System.DateTime), the last of the seven DateTime
        /// members exposed here.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ActivityPowerRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.ActivityPowerRefreshTime);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes PowerRankRewardInfo, a List of RankRewardInfo as the matching setter declares.
        /// The list reaches Lua as a single value.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PowerRankRewardInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.PowerRankRewardInfo);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes PvpDamageRewardInfo. It has the same element type, RankRewardInfo, as
        /// PowerRankRewardInfo.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PvpDamageRewardInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.PvpDamageRewardInfo);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes PowerRank, a List of PvpSimpleInfo. StageRank and BonusRank share that element
        /// type.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.PowerRank);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes ActivityPowerRank, a List of ActivityPowerInfo. Its element type differs from the
        /// other power ranking's.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ActivityPowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.ActivityPowerRank);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes StageRank, a List of PvpSimpleInfo like PowerRank.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_StageRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.StageRank);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes BonusRank, the third List of PvpSimpleInfo exposed by this binding.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_BonusRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.BonusRank);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes PvpDamageRank, a List of PvpDamageAccountInfo.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PvpDamageRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.PvpDamageRank);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes GuildTotalPowerRank, a List of GuildTotalPowerInfo. MyGuild holds a single value
        /// of that same element type.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_GuildTotalPowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.GuildTotalPowerRank);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes GuildBattleRank, a List of GuildBattleRankInfo. MyGuildBattleInfo holds a single
        /// value of that element type.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_GuildBattleRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.GuildBattleRank);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes MyGuild, a single GuildTotalPowerInfo rather than a list. A null value is pushed
        /// like any other result.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_MyGuild(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.MyGuild);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes MyGuildBattleInfo, a single GuildBattleRankInfo, as the one result.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_MyGuildBattleInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.MyGuildBattleInfo);
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Writes TotalPowerRefreshTime from the value at index 2. The typed translator.Get
        /// overload fills a DateTime out parameter. If that conversion throws, the assignment never
        /// runs, so the property keeps its old value.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_TotalPowerRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                System.DateTime gen_value;translator.Get(L, 2, out gen_value);gen_to_be_invoked.TotalPowerRefreshTime = gen_value;
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            // No results are pushed: a Lua assignment expects none.
            return 0;
        }
        
        /// <summary>
        /// Same DateTime path for TotalStageRefreshTime: read index 2 through the typed Get, then
        /// assign.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_TotalStageRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                System.DateTime gen_value;translator.Get(L, 2, out gen_value);gen_to_be_invoked.TotalStageRefreshTime = gen_value;
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns TotalBonusRefreshTime from index 2 through the DateTime overload of Get. The
        /// value is converted first and stored only if conversion completes.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_TotalBonusRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                System.DateTime gen_value;translator.Get(L, 2, out gen_value);gen_to_be_invoked.TotalBonusRefreshTime = gen_value;
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Writes TotalPvpDamageRefreshTime. Declaring the local, converting and assigning all
        /// happen in one statement inside the try.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_TotalPvpDamageRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                System.DateTime gen_value;translator.Get(L, 2, out gen_value);gen_to_be_invoked.TotalPvpDamageRefreshTime = gen_value;
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Writes GuildTotalPowerRefreshTime from the DateTime read at index 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_GuildTotalPowerRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                System.DateTime gen_value;translator.Get(L, 2, out gen_value);gen_to_be_invoked.GuildTotalPowerRefreshTime = gen_value;
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Writes GuildBattleRefreshTime from index 2 through the DateTime overload of Get.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_GuildBattleRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                System.DateTime gen_value;translator.Get(L, 2, out gen_value);gen_to_be_invoked.GuildBattleRefreshTime = gen_value;
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Writes ActivityPowerRefreshTime, the last DateTime setter, from the value at index 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ActivityPowerRefreshTime(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                System.DateTime gen_value;translator.Get(L, 2, out gen_value);gen_to_be_invoked.ActivityPowerRefreshTime = gen_value;
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Replaces PowerRankRewardInfo with the list at index 2. GetObject is asked for List of
        /// RankRewardInfo and the result is cast to that type. Because the cast admits null, a null
        /// result is assigned as is.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PowerRankRewardInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.PowerRankRewardInfo = (System.Collections.Generic.List<IxdeZo.Data.RankRewardInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.RankRewardInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Replaces PvpDamageRewardInfo through the same List of RankRewardInfo conversion as
        /// PowerRankRewardInfo.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PvpDamageRewardInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.PvpDamageRewardInfo = (System.Collections.Generic.List<IxdeZo.Data.RankRewardInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.RankRewardInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns PowerRank from index 2, converted to List of PvpSimpleInfo. The whole list is
        /// swapped; nothing here appends to or merges with the old one.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.PowerRank = (System.Collections.Generic.List<IxdeZo.Data.PvpSimpleInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PvpSimpleInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns ActivityPowerRank from index 2 as a List of ActivityPowerInfo.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ActivityPowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.ActivityPowerRank = (System.Collections.Generic.List<IxdeZo.Data.ActivityPowerInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.ActivityPowerInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns StageRank from index 2 as a List of PvpSimpleInfo, the same conversion PowerRank
        /// uses.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_StageRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.StageRank = (System.Collections.Generic.List<IxdeZo.Data.PvpSimpleInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PvpSimpleInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns BonusRank from index 2 as a List of PvpSimpleInfo.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_BonusRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.BonusRank = (System.Collections.Generic.List<IxdeZo.Data.PvpSimpleInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PvpSimpleInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns PvpDamageRank from index 2 as a List of PvpDamageAccountInfo.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PvpDamageRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.PvpDamageRank = (System.Collections.Generic.List<IxdeZo.Data.PvpDamageAccountInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PvpDamageAccountInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns GuildTotalPowerRank from index 2 as a List of GuildTotalPowerInfo.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_GuildTotalPowerRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.GuildTotalPowerRank = (System.Collections.Generic.List<IxdeZo.Data.GuildTotalPowerInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.GuildTotalPowerInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns GuildBattleRank from index 2 as a List of GuildBattleRankInfo.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_GuildBattleRank(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.GuildBattleRank = (System.Collections.Generic.List<IxdeZo.Data.GuildBattleRankInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.GuildBattleRankInfo>));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns MyGuild from index 2, converted to a single GuildTotalPowerInfo. A null from
        /// GetObject passes the cast and is stored.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_MyGuild(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.MyGuild = (IxdeZo.Data.GuildTotalPowerInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.GuildTotalPowerInfo));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns MyGuildBattleInfo from index 2 as one GuildBattleRankInfo. This is the last
        /// setter and mirrors the getter of the same name.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_MyGuildBattleInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EDTotalRankManager gen_to_be_invoked = (IxdeZo.Data.EDTotalRankManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.MyGuildBattleInfo = (IxdeZo.Data.GuildBattleRankInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.GuildBattleRankInfo));
            } catch(System.Exception __gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 0;
        }
        
    }
}

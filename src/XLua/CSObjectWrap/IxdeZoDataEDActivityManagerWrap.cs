/*
 * Exposes the C# EDActivityManager class to Lua scripts through the xLua bridge. __Register builds
 * the Lua-side class: one table of instance methods, property getters and setters, and one class
 * table whose call creates a new instance through __CreateInstance. Every wrapper follows the same
 * path: it finds the ObjectTranslator for the calling Lua state, reads self from stack slot 1 and
 * any argument from slot 2, calls the C# member, and pushes any result. The wrapper returns the
 * count of values it pushed. Any C# exception thrown along the way is caught and raised again as a
 * Lua error, so Lua code sees a script error instead of a crashed host.
 */
using System;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Static glue only, with no instance state of its own; every member works on the
    /// EDActivityManager object that Lua passes in as the first stack slot.
    /// </summary>
    public class IxdeZoDataEDActivityManagerWrap 
    {
        /// <summary>
        /// Called once per Lua state to install the bindings; the method, getter and setter names
        /// registered here are exactly the names Lua code can use on an instance.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// Each Lua state has its own translator, which maps Lua userdata to C# objects and
			// back, so the wrappers look it up again from L rather than caching one.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(IxdeZo.Data.EDActivityManager);
			// The trailing counts size the tables about to be filled: 0 metamethods, 14 methods, 6
			// getters and 4 setters, matching the registrations that follow one for one.
			Utils.BeginObjectRegister(type, L, translator, 0, 14, 6, 4);
			
			
			// Lua calls these with colon syntax, as in mgr:GetActivity(model), so the instance
			// arrives in slot 1 and the first real argument in slot 2.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitEventListener", _m_InitEventListener);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleServerActivityData", _m_HandleServerActivityData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleUserData", _m_HandleUserData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleUserOtherRewardsData", _m_HandleUserOtherRewardsData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CheckActivityModel", _m_CheckActivityModel);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetActivity", _m_GetActivity);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "TryGetReward", _m_TryGetReward);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "TryGetPrivilegeGiftReward", _m_TryGetPrivilegeGiftReward);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SendChangeCode", _m_SendChangeCode);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "PurchaseDevelopFund", _m_PurchaseDevelopFund);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveDevelopFundData", _m_SaveDevelopFundData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadDevelopFundData", _m_LoadDevelopFundData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetSortedActivityDetailList", _m_GetSortedActivityDetailList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetInTimeActivity", _m_GetInTimeActivity);
			
			
			// Six readable properties; reading mgr.FundPrice in Lua runs the matching getter
			// below.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "FundPrice", _g_get_FundPrice);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsFundPurchase", _g_get_IsFundPurchase);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AllActivities", _g_get_AllActivities);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsPetActivityDrawingFree", _g_get_IsPetActivityDrawingFree);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PetActivityTotalScore", _g_get_PetActivityTotalScore);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MyPetActivityRank", _g_get_MyPetActivityRank);
			
			// Only four of the six properties get setters, so FundPrice and IsFundPurchase are
			// read-only from Lua and any write to them is not routed to C#.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "AllActivities", _s_set_AllActivities);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsPetActivityDrawingFree", _s_set_IsPetActivityDrawingFree);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PetActivityTotalScore", _s_set_PetActivityTotalScore);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MyPetActivityRank", _s_set_MyPetActivityRank);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Creates the class table with __CreateInstance as its constructor and room for one
		    // class-level field, the UnderlyingSystemType entry below.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			// Lets Lua code fetch the System.Type object for EDActivityManager directly from the
			// class table.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", type);
			
			
			Utils.EndClassRegister(type, L, translator);
        }
        
        /// <summary>
        /// Constructor entry point; calling the class table from Lua puts that table itself in slot
        /// 1, so a call with no user arguments leaves exactly one value on the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Only the parameterless constructor is exposed: a Lua call with no arguments
                // gives a top of 1 and builds an instance, while a call with one argument gives 2
                // and falls through to the error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
					
					var gen_ret = new IxdeZo.Data.EDActivityManager();
					// Pushing the new object wraps it as Lua userdata so later method calls can
					// find it again through FastGetCSObj.
					translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // luaL_error raises a Lua error and does not return normally; its result is
                // returned only to satisfy the C# signature. The exception text, including its
                // stack trace, is added to the message.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the argument count did not match any exposed constructor.
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.EDActivityManager constructor!");
            
        }
        
        
        /// <summary>
        /// Takes no arguments beyond self and pushes nothing back, which is why it returns 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_InitEventListener(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // If slot 1 holds an object of another C# type, this cast throws InvalidCastException,
            // which the catch below turns into a Lua error; calling with a dot instead of a colon
            // in Lua causes this.
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
            
            
                gen_to_be_invoked.InitEventListener(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleServerActivityData(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                // The Lua value in slot 2 is converted to a LitJson.JsonData by the translator
                // before the call; the three Handle wrappers share this same conversion step.
                LitJson.JsonData _jsonData = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                
                gen_to_be_invoked.HandleServerActivityData( _jsonData );
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleUserData(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                LitJson.JsonData _jsonData = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                
                // Same shape as the server-data handler: one JsonData argument, no values returned
                // to Lua.
                gen_to_be_invoked.HandleUserData( _jsonData );
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_HandleUserOtherRewardsData(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                LitJson.JsonData _jsonData = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                
                gen_to_be_invoked.HandleUserOtherRewardsData( _jsonData );
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_CheckActivityModel(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                // ActivityModel is read with the typed Get overload and an out parameter rather
                // than GetObject and a cast, so its conversion goes through the translator's path
                // for that specific type.
                IxdeZo.Data.ActivityModel model;translator.Get(L, 2, out model);
                
                var gen_ret = gen_to_be_invoked.CheckActivityModel( model );
                // The C# bool becomes a real Lua boolean, and the 1 returned below tells Lua that
                // one result is on the stack.
                LuaAPI.lua_pushboolean(L, gen_ret);
            
                
                
                return 1;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetActivity(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                IxdeZo.Data.ActivityModel model;translator.Get(L, 2, out model);
                
                var gen_ret = gen_to_be_invoked.GetActivity( model );
                // The returned object is pushed through the translator, so Lua receives whatever
                // wrapped form the translator uses for that type.
                translator.Push(L, gen_ret);
            
                
                
                return 1;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_TryGetReward(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                // The argument type is fixed to ActivityDetailInfo; the call returns nothing, so
                // Lua gets no direct result from this wrapper.
                IxdeZo.Data.ActivityDetailInfo acitivityDetail = (IxdeZo.Data.ActivityDetailInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.ActivityDetailInfo));
                
                gen_to_be_invoked.TryGetReward( acitivityDetail );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_TryGetPrivilegeGiftReward(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                // Same pattern as TryGetReward but for a PriviGiftDetailInfo argument.
                IxdeZo.Data.PriviGiftDetailInfo priviGiftDetail = (IxdeZo.Data.PriviGiftDetailInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.PriviGiftDetailInfo));
                
                gen_to_be_invoked.TryGetPrivilegeGiftReward( priviGiftDetail );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SendChangeCode(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                // Standard lua_tostring also accepts a Lua number and yields its string form, so
                // calling with 1234 passes the string "1234".
                string code = LuaAPI.lua_tostring(L, 2);
                
                gen_to_be_invoked.SendChangeCode( code );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_PurchaseDevelopFund(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
            
            
                // No arguments and no return values; anything the purchase produces is left on the
                // C# side, for example visible later through the IsFundPurchase getter.
                gen_to_be_invoked.PurchaseDevelopFund(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SaveDevelopFundData(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
            
            
                // Pushes nothing back, so Lua cannot get the saved data from this call itself.
                gen_to_be_invoked.SaveDevelopFundData(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_LoadDevelopFundData(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                // The save-data object from Lua is converted to DevelopFundSaveData and handed to
                // the C# loader.
                IxdeZo.Data.DevelopFundSaveData _saveData = (IxdeZo.Data.DevelopFundSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.DevelopFundSaveData));
                
                gen_to_be_invoked.LoadDevelopFundData( _saveData );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetSortedActivityDetailList(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
                IxdeZo.Data.ActivityInfo info = (IxdeZo.Data.ActivityInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.ActivityInfo));
                
                    // Takes an ActivityInfo, such as a value stored in AllActivities, and pushes
                    // the list the C# method returns as a single Lua value.
                    var gen_ret = gen_to_be_invoked.GetSortedActivityDetailList( info );
                    translator.Push(L, gen_ret);
                    
                
                
                
                return 1;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetInTimeActivity(RealStatePtr L)
        {
		    try {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
            
            
            
                
                    // No arguments besides self; the single result is pushed through the
                    // translator and counted by the return 1 below.
                    var gen_ret = gen_to_be_invoked.GetInTimeActivity(  );
                    translator.Push(L, gen_ret);
                    
                
                
                
                return 1;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        /// <summary>
        /// Getter pattern: return 1 sits after the try, because the catch path never returns
        /// normally once luaL_error has raised.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_FundPrice(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
                    // FundPrice is pushed through the general translator path rather than a
                    // primitive push, so its Lua form depends on the translator's handling of that
                    // type.
                    translator.Push(L, gen_to_be_invoked.FundPrice);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_IsFundPurchase(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.IsFundPurchase);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_AllActivities(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
                    // Pushes the dictionary itself as a wrapped object, so Lua indexes it through
                    // the C# dictionary bindings rather than as a native Lua table.
                    translator.Push(L, gen_to_be_invoked.AllActivities);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_IsPetActivityDrawingFree(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
                // A primitive push: the bool goes straight onto the stack as a Lua boolean,
                // without using the translator.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsPetActivityDrawingFree);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_PetActivityTotalScore(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
                // Integer properties use xLua's own integer push, so Lua receives a number rather
                // than a wrapped object.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.PetActivityTotalScore);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_MyPetActivityRank(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.MyPetActivityRank);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Setter pattern: Lua writes mgr.AllActivities = value, the object arrives in slot 1 and
        /// the new value in slot 2, and no results are returned.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_AllActivities(RealStatePtr L)
		{
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
			    // The value in slot 2 must convert to a Dictionary keyed by int with ActivityInfo
			    // values; if the cast fails, the exception becomes a Lua error.
			    gen_to_be_invoked.AllActivities = (System.Collections.Generic.Dictionary<int, IxdeZo.Data.ActivityInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, IxdeZo.Data.ActivityInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_IsPetActivityDrawingFree(RealStatePtr L)
		{
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
			    // Lua truthiness applies: only nil and false become false, so assigning 0 or an
			    // empty string from Lua sets the property to true.
			    gen_to_be_invoked.IsPetActivityDrawingFree = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_PetActivityTotalScore(RealStatePtr L)
		{
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
			    // The Lua number is read through xLua's integer conversion before being stored in
			    // the property.
			    gen_to_be_invoked.PetActivityTotalScore = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_MyPetActivityRank(RealStatePtr L)
		{
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				IxdeZo.Data.EDActivityManager gen_to_be_invoked = (IxdeZo.Data.EDActivityManager)translator.FastGetCSObj(L, 1);
			    // Same integer conversion as the score setter; writes from Lua go straight into
			    // the C# property with no range check in this wrapper.
			    gen_to_be_invoked.MyPetActivityRank = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
		
		
		
		
    }
}

/*
 * Exposes IxdeZo.Data.ServerDataManager to Lua through xLua. __Register fills three things: an
 * instance method table, one read-only property, and a class table whose call builds a new
 * manager. Each static callback below turns one Lua call into one C# call. It takes the manager
 * from Lua stack slot 1, which is the receiver of a colon call, and converts slots 2 onward to the
 * C# parameter types with the ObjectTranslator found for that Lua state. It then invokes the
 * method and returns the number of values it pushed. No state is kept between calls, and
 * __Register must run on a state before Lua code can reach any of these members.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using System.Collections.Generic;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

    /// <summary>
    /// Holds only static members and is never instantiated. Lua code sees the names passed to
    /// RegisterFunc, not the names of the callbacks, so the string in each registration is what
    /// scripts depend on.
    /// </summary>
    public class IxdeZoDataServerDataManagerWrap 
    {
		
        /// <summary>
        /// Binds the manager type into the given Lua state in two separate Begin/End phases, object
        /// members first and then the class table. Registrations between a Begin and its End go
        /// into the tables that Begin set up, so a new RegisterFunc call must sit inside the right
        /// pair. The translator is looked up from the pool rather than passed in, so the state must
        /// already have one.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// The translator maps C# objects to Lua values for this one state. Every callback
			// below fetches it again in the same way instead of keeping a reference.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// 0, 61, 1 and 0 match what is registered before EndObjectRegister: no metamethods,
			// the 61 RegisterFunc calls under METHOD_IDX, one getter and no setters. Keep these
			// counts in step when a registration is added or removed.
			Utils.BeginObjectRegister(typeof(IxdeZo.Data.ServerDataManager), L, translator, 0, 61, 1, 0, -1);
			
			
			// Each entry maps a Lua-visible name to a static callback. For example,
			// obj:SaveHeroCommonData(d) in Lua reaches _m_SaveHeroCommonData with obj in slot 1
			// and d in slot 2. Renaming a C# method leaves Lua scripts working only if this string
			// is kept.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroCommonData", _m_SaveHeroCommonData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroEquipData", _m_SaveHeroEquipData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroFashionData", _m_SaveHeroFashionData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroGeniusData", _m_SaveHeroGeniusData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroSkillData", _m_SaveHeroSkillData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroRefineData", _m_SaveHeroRefineData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroItemData", _m_SaveHeroItemData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroAttriData", _m_SaveHeroAttriData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroArtifactData", _m_SaveHeroArtifactData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroDungeonData", _m_SaveHeroDungeonData);
			// SaveCommonStoreData and SaveDressStoreData both convert a list of
			// NormalStoreItemSaveData. SaveGuildStoreData, SaveWorldStoreData and
			// SaveBattleStoreData all convert a list of GuildStoreSaveData, so one Lua table shape
			// serves those three.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveCommonStoreData", _m_SaveCommonStoreData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveDressStoreData", _m_SaveDressStoreData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGeniusStoreData", _m_SaveGeniusStoreData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGuildStoreData", _m_SaveGuildStoreData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveWorldStoreData", _m_SaveWorldStoreData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveBattleStoreData", _m_SaveBattleStoreData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveTaskData", _m_SaveTaskData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGuildTaskData", _m_SaveGuildTaskData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGuildTaskList", _m_SaveGuildTaskList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveServerGameStatistics", _m_SaveServerGameStatistics);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveDailyResetData", _m_SaveDailyResetData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveSignUpData", _m_SaveSignUpData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveUpgradeData", _m_SaveUpgradeData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveTeamSecretData", _m_SaveTeamSecretData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SavePrivilegeData", _m_SavePrivilegeData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveMagicCardData", _m_SaveMagicCardData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGuiderData", _m_SaveGuiderData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHeroTotalAttri", _m_SaveHeroTotalAttri);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveOfflineRewardData", _m_SaveOfflineRewardData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveStageChestData", _m_SaveStageChestData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveHappySevenDayData", _m_SaveHappySevenDayData);
			// SaveServerPetSlotData and SaveServerPetData read the same element type, PetSaveData.
			// SavePetEggData and SavePetGiftData likewise both read PetEggSaveData lists. Only the
			// name chosen in Lua decides which manager method receives the data.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveServerPetSlotData", _m_SaveServerPetSlotData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveServerPetData", _m_SaveServerPetData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveServerPetFragData", _m_SaveServerPetFragData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SavePetDrawingData", _m_SavePetDrawingData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SavePetEggData", _m_SavePetEggData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SavePetGiftData", _m_SavePetGiftData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveSevenDayDiamondData", _m_SaveSevenDayDiamondData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGuildData", _m_SaveGuildData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGuildBossRewardData", _m_SaveGuildBossRewardData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveWorldBossData", _m_SaveWorldBossData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGuildBattleData", _m_SaveGuildBattleData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveBlackListData", _m_SaveBlackListData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveAllJewelData", _m_SaveAllJewelData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveJewelLevelData", _m_SaveJewelLevelData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SavePetActivityData", _m_SavePetActivityData);
			// The Send entries sit among the Save entries, but lookup in the method table is by
			// name, so their position in this sequence does not change how Lua finds them.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SendDrawingResult", _m_SendDrawingResult);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SendPetActivityResult", _m_SendPetActivityResult);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGameCountData", _m_SaveGameCountData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveTotemData", _m_SaveTotemData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveAdventureData", _m_SaveAdventureData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveGameSettingData", _m_SaveGameSettingData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SendStoreResult", _m_SendStoreResult);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveFbFriendsReward", _m_SaveFbFriendsReward);
			// ValidateLocalData is the only method registered here whose callback pushes a value
			// back to Lua. Every other callback returns 0 results.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ValidateLocalData", _m_ValidateLocalData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SendServerDataRequest", _m_SendServerDataRequest);
			// The five Handle entries each take a single LitJson.JsonData argument in slot 2. That
			// includes HandleServerGameData, the only one whose name lacks the On prefix.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleServerGameData", _m_HandleServerGameData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleOnUserSelectHero", _m_HandleOnUserSelectHero);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleOnUserRefreshData", _m_HandleOnUserRefreshData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleOnUserCreateHero", _m_HandleOnUserCreateHero);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleOnCrossDay", _m_HandleOnCrossDay);
			
			
			// Registered as a getter, so Lua reads it with a dot and no call, as obj.TotalKeyNum.
			// There is no matching setter registration, and the setter count above is 0.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "TotalKeyNum", _g_get_TotalKeyNum);
            
			// All optional hooks are passed as null, so instance access goes only through the
			// method and getter entries registered above.
			Utils.EndObjectRegister(typeof(IxdeZo.Data.ServerDataManager), L, translator, null, null, 
			    null, null, null);

		    // __CreateInstance becomes the function run when Lua calls the class table. The 1, 0,
		    // 0 counts cover the single class field registered next, with no static getters or
		    // setters.
		    Utils.BeginClassRegister(typeof(IxdeZo.Data.ServerDataManager), L, __CreateInstance, 1, 0, 0);
			// Publishes the System.Type of the manager on the class table, so Lua can obtain the
			// Type object without holding an instance.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.ServerDataManager));
			Utils.EndClassRegister(typeof(IxdeZo.Data.ServerDataManager), L, translator);
        }
		
		
		/// <summary>
		/// Builds a new manager when Lua calls the class table. The attribute marks the static
		/// method as a native callback target, which ahead-of-time compiled platforms need for
		/// delegates handed to native code. Returns 1 after pushing the new object, or raises a Lua
		/// error for any other argument shape.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			// Fetched before the try block so the catch below can still report through luaL_error
			// with the same state.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            try
            {
                // The class table itself occupies slot 1 when it is called, so a top of exactly 1
                // means the caller passed no constructor arguments. For example, calling it with
                // one argument gives a top of 2. That skips this branch and ends at the
                // invalid-arguments error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
					IxdeZo.Data.ServerDataManager gen_ret = new IxdeZo.Data.ServerDataManager();
					// Pushes the new manager onto the Lua stack as a Lua value owned by this
					// translator. The returned 1 tells Lua that one result sits on top of the
					// stack.
					translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // Any exception raised inside the parameterless constructor is turned into a Lua
                // error whose message is the exception text after the c# exception: prefix, rather
                // than escaping the native callback.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the argument count check failed. The constructor was never run, so
            // no object exists at this point.
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.ServerDataManager constructor!");
            
        }
		
		
		/// <summary>
		/// Reads one HeroCommonSaveData from slot 2 and passes it on. The same shape repeats
		/// through the callbacks below: take the receiver from slot 1, convert each argument by
		/// position, invoke, and return the count of pushed results. No null or type check is made
		/// here beyond the cast, so the manager method receives whatever GetObject yields for slot
		/// 2.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroCommonData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Slot 1 must hold the manager, which a colon call supplies. A dot call such as
            // obj.SaveHeroCommonData(d) shifts everything down one slot, so slot 1 holds d and
            // slot 2 is empty.
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                // GetObject converts the Lua value at slot 2 toward the requested type. If the
                // object it returns is not a HeroCommonSaveData, the cast throws and the catch
                // below reports it.
                IxdeZo.Data.HeroCommonSaveData _saveData = (IxdeZo.Data.HeroCommonSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.HeroCommonSaveData));
                
                gen_to_be_invoked.SaveHeroCommonData( _saveData );
                
                // Zero results: the manager method is void, so nothing is left on the stack for
                // the Lua caller.
                return 0;
            } catch(System.Exception gen_e) {
                // Converts any failure in argument conversion or inside SaveHeroCommonData into a
                // Lua error, so the caller can catch it with pcall in Lua.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes four arguments after the receiver: three EquipSaveData lists in slots 2, 3 and 4,
        /// and a string in slot 5. The three lists share one element type, so conversion cannot
        /// notice a Lua caller that swaps them. Only position decides which parameter each list
        /// becomes.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroEquipData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.EquipSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.EquipSaveData> _saveData2 = (System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.EquipSaveData> _saveData3 = (System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>)translator.GetObject(L, 4, typeof(System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>));
                // lua_tostring follows Lua's conversion rule. A number such as 12 arrives as the
                // string "12", while nil or a table arrives as null rather than raising an error.
                string _handbookDetail = LuaAPI.lua_tostring(L, 5);
                
                gen_to_be_invoked.SaveHeroEquipData( _saveData, _saveData2, _saveData3, _handbookDetail );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads two FashionSaveData lists from slots 2 and 3 and forwards both in that order.
        /// Since both slots convert to the same type, a caller that passes them reversed gets no
        /// conversion error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroFashionData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.FashionSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.FashionSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.FashionSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.FashionSaveData> _saveData2 = (System.Collections.Generic.List<IxdeZo.Data.FashionSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.FashionSaveData>));
                
                gen_to_be_invoked.SaveHeroFashionData( _saveData, _saveData2 );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Four lists, each with its own element type, are read from slots 2 to 5: GeniusSaveData,
        /// GeniusSlotSaveData, GeniusFragSaveData and ChestGenuisInfo. Each slot is converted with
        /// its own target type, and a failed cast in any of them stops the call before
        /// SaveHeroGeniusData runs.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroGeniusData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.GeniusSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.GeniusSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.GeniusSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.GeniusSlotSaveData> _saveData2 = (System.Collections.Generic.List<IxdeZo.Data.GeniusSlotSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.GeniusSlotSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.GeniusFragSaveData> _saveData3 = (System.Collections.Generic.List<IxdeZo.Data.GeniusFragSaveData>)translator.GetObject(L, 4, typeof(System.Collections.Generic.List<IxdeZo.Data.GeniusFragSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.ChestGenuisInfo> _chestList = (System.Collections.Generic.List<IxdeZo.Data.ChestGenuisInfo>)translator.GetObject(L, 5, typeof(System.Collections.Generic.List<IxdeZo.Data.ChestGenuisInfo>));
                
                gen_to_be_invoked.SaveHeroGeniusData( _saveData, _saveData2, _saveData3, _chestList );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Forwards a SkillSaveData list from slot 2 and a SkillSlotSaveData list from slot 3. All
        /// conversions finish before the manager is called, so a bad second argument means the
        /// first is never used either.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroSkillData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.SkillSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.SkillSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.SkillSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.SkillSlotSaveData> _saveData2 = (System.Collections.Generic.List<IxdeZo.Data.SkillSlotSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.SkillSlotSaveData>));
                
                gen_to_be_invoked.SaveHeroSkillData( _saveData, _saveData2 );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes no arguments beyond the receiver. Anything extra the Lua caller passes is left
        /// unread on the stack and ignored.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroRefineData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
                
                gen_to_be_invoked.SaveHeroRefineData(  );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a single string from slot 2. By the lua_tostring rule, a nil or missing argument
        /// reaches SaveHeroItemData as null.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroItemData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                string _handbook = LuaAPI.lua_tostring(L, 2);
                
                gen_to_be_invoked.SaveHeroItemData( _handbook );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes a single FLAttribute from slot 2, forwarded unchanged.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroAttriData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                // Unlike the GetObject-and-cast reads elsewhere, slot 2 goes through the typed Get
                // overload that fills an out variable, so no cast appears on this line.
                IxdeZo.Data.FLAttribute _fLAttribute;translator.Get(L, 2, out _fLAttribute);
                
                gen_to_be_invoked.SaveHeroAttriData( _fLAttribute );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a list of ArtifactSaveData and hands it to SaveHeroArtifactData. No
        /// count or content check is made here.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroArtifactData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.ArtifactSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.ArtifactSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.ArtifactSaveData>));
                
                gen_to_be_invoked.SaveHeroArtifactData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a list of DungeonSaveData. An empty Lua table and a nil argument
        /// reach the manager as whatever GetObject produces for them.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroDungeonData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.DungeonSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.DungeonSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.DungeonSaveData>));
                
                gen_to_be_invoked.SaveHeroDungeonData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Forwards a NormalStoreItemSaveData list from slot 2. This is the same element type
        /// SaveDressStoreData reads first, so a table built for one store converts for the other.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveCommonStoreData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.NormalStoreItemSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.NormalStoreItemSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.NormalStoreItemSaveData>));
                
                gen_to_be_invoked.SaveCommonStoreData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads the NormalStoreItemSaveData list from slot 2 and a string from slot 3. The string
        /// is converted after the list, and a number there arrives in its string form.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveDressStoreData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.NormalStoreItemSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.NormalStoreItemSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.NormalStoreItemSaveData>));
                string _dressStoreBuy = LuaAPI.lua_tostring(L, 3);
                
                gen_to_be_invoked.SaveDressStoreData( _saveData, _dressStoreBuy );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Unlike the other store callbacks, this one reads a single GeniusStoreSaveData object
        /// from slot 2, not a list.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGeniusStoreData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.GeniusStoreSaveData _saveData = (IxdeZo.Data.GeniusStoreSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.GeniusStoreSaveData));
                
                gen_to_be_invoked.SaveGeniusStoreData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a GuildStoreSaveData list. SaveWorldStoreData and
        /// SaveBattleStoreData read that same type, so they differ only in which manager method is
        /// called.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGuildStoreData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData>));
                
                gen_to_be_invoked.SaveGuildStoreData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Same GuildStoreSaveData list conversion as the guild store callback, but forwarded to
        /// SaveWorldStoreData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveWorldStoreData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData>));
                
                gen_to_be_invoked.SaveWorldStoreData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Same GuildStoreSaveData list conversion again, forwarded to SaveBattleStoreData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveBattleStoreData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.GuildStoreSaveData>));
                
                gen_to_be_invoked.SaveBattleStoreData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Three lists with distinct element types are read in fixed order: achievement tasks from
        /// slot 2, daily tasks from slot 3 and chest tasks from slot 4. All three must convert
        /// before SaveTaskData is invoked once with all of them.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveTaskData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.AchievementTaskSaveData> _achievementlist = (System.Collections.Generic.List<IxdeZo.Data.AchievementTaskSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.AchievementTaskSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.DailyTaskSaveData> _dailytasklist = (System.Collections.Generic.List<IxdeZo.Data.DailyTaskSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.DailyTaskSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.ChestTaskSaveData> _chestList = (System.Collections.Generic.List<IxdeZo.Data.ChestTaskSaveData>)translator.GetObject(L, 4, typeof(System.Collections.Generic.List<IxdeZo.Data.ChestTaskSaveData>));
                
                gen_to_be_invoked.SaveTaskData( _achievementlist, _dailytasklist, _chestList );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads one GuildTaskCommonSaveData object from slot 2. SaveGuildTaskList below handles
        /// lists of GuildTaskSaveData instead.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGuildTaskData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.GuildTaskCommonSaveData _saveData = (IxdeZo.Data.GuildTaskCommonSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.GuildTaskCommonSaveData));
                
                gen_to_be_invoked.SaveGuildTaskData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Two GuildTaskSaveData lists are taken from slots 2 and 3. With identical types, the
        /// order chosen by the Lua caller is the only thing that tells the two parameters apart.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGuildTaskList(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.GuildTaskSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.GuildTaskSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.GuildTaskSaveData>));
                System.Collections.Generic.List<IxdeZo.Data.GuildTaskSaveData> _saveData2 = (System.Collections.Generic.List<IxdeZo.Data.GuildTaskSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.GuildTaskSaveData>));
                
                gen_to_be_invoked.SaveGuildTaskList( _saveData, _saveData2 );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a GameStatisticsSaveData from slot 2 to SaveServerGameStatistics and returns no
        /// results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveServerGameStatistics(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.GameStatisticsSaveData _saveData = (IxdeZo.Data.GameStatisticsSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.GameStatisticsSaveData));
                
                gen_to_be_invoked.SaveServerGameStatistics( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a DailyCommonSaveData from slot 2 to SaveDailyResetData. Conversion failures
        /// surface as a Lua error before the manager is touched.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveDailyResetData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.DailyCommonSaveData _saveData = (IxdeZo.Data.DailyCommonSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.DailyCommonSaveData));
                
                gen_to_be_invoked.SaveDailyResetData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a SignUpManagerSaveData from slot 2 to SaveSignUpData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveSignUpData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.SignUpManagerSaveData _saveData = (IxdeZo.Data.SignUpManagerSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.SignUpManagerSaveData));
                
                gen_to_be_invoked.SaveSignUpData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes an UpgradeSaveData from slot 2 to SaveUpgradeData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveUpgradeData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.UpgradeSaveData _saveData = (IxdeZo.Data.UpgradeSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.UpgradeSaveData));
                
                gen_to_be_invoked.SaveUpgradeData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Mixes one object and one list: a SecretStageSaveData from slot 2 and a SecretSaveData
        /// list from slot 3, forwarded in that order.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveTeamSecretData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.SecretStageSaveData _saveData = (IxdeZo.Data.SecretStageSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.SecretStageSaveData));
                System.Collections.Generic.List<IxdeZo.Data.SecretSaveData> _secretList = (System.Collections.Generic.List<IxdeZo.Data.SecretSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.SecretSaveData>));
                
                gen_to_be_invoked.SaveTeamSecretData( _saveData, _secretList );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a PrivilegeRewardSaveData list for SavePrivilegeData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SavePrivilegeData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.PrivilegeRewardSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.PrivilegeRewardSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PrivilegeRewardSaveData>));
                
                gen_to_be_invoked.SavePrivilegeData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a MagicCardSaveData list for SaveMagicCardData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveMagicCardData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.MagicCardSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.MagicCardSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.MagicCardSaveData>));
                
                gen_to_be_invoked.SaveMagicCardData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// The list element type comes from the FensaVel.Guider namespace rather than IxdeZo.Data,
        /// so that type must be convertible by this translator as well.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGuiderData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<FensaVel.Guider.GuiderSaveData> _saveData = (System.Collections.Generic.List<FensaVel.Guider.GuiderSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<FensaVel.Guider.GuiderSaveData>));
                
                gen_to_be_invoked.SaveGuiderData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Another call with no arguments beyond the receiver. It returns 0 results, whatever
        /// SaveHeroTotalAttri does internally.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHeroTotalAttri(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
                
                gen_to_be_invoked.SaveHeroTotalAttri(  );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads an OffLineRewardSaveData (with that capitalisation) from slot 2 and forwards it to
        /// SaveOfflineRewardData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveOfflineRewardData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.OffLineRewardSaveData _saveData = (IxdeZo.Data.OffLineRewardSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.OffLineRewardSaveData));
                
                gen_to_be_invoked.SaveOfflineRewardData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into an EDStageChestInfoSaveData list for SaveStageChestData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveStageChestData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.EDStageChestInfoSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.EDStageChestInfoSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.EDStageChestInfoSaveData>));
                
                gen_to_be_invoked.SaveStageChestData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes a HappySevenDaySaveData object from slot 2 and a HappySevenSaveData list from slot
        /// 3. The two type names differ by a single word, and each slot is cast to its own type.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveHappySevenDayData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.HappySevenDaySaveData _saveData = (IxdeZo.Data.HappySevenDaySaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.HappySevenDaySaveData));
                System.Collections.Generic.List<IxdeZo.Data.HappySevenSaveData> _dayList = (System.Collections.Generic.List<IxdeZo.Data.HappySevenSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.HappySevenSaveData>));
                
                gen_to_be_invoked.SaveHappySevenDayData( _saveData, _dayList );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a PetSaveData list, the same type SaveServerPetData reads. Only the
        /// Lua method name separates pet slot saving from pet saving.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveServerPetSlotData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.PetSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.PetSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PetSaveData>));
                
                gen_to_be_invoked.SaveServerPetSlotData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Same PetSaveData list conversion as the slot callback above, forwarded to
        /// SaveServerPetData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveServerPetData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.PetSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.PetSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PetSaveData>));
                
                gen_to_be_invoked.SaveServerPetData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a PetFragSaveData list for SaveServerPetFragData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveServerPetFragData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.PetFragSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.PetFragSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PetFragSaveData>));
                
                gen_to_be_invoked.SaveServerPetFragData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a PetDrawingSaveData list for SavePetDrawingData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SavePetDrawingData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.PetDrawingSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.PetDrawingSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PetDrawingSaveData>));
                
                gen_to_be_invoked.SavePetDrawingData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a PetEggSaveData list for SavePetEggData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SavePetEggData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.PetEggSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.PetEggSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PetEggSaveData>));
                
                gen_to_be_invoked.SavePetEggData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads a PetEggSaveData list, the same element type as SavePetEggData, but forwards it to
        /// SavePetGiftData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SavePetGiftData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.PetEggSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.PetEggSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PetEggSaveData>));
                
                gen_to_be_invoked.SavePetGiftData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a SevenDayActivitySaveData list and passes it to
        /// SaveSevenDayDiamondData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveSevenDayDiamondData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.SevenDayActivitySaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.SevenDayActivitySaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.SevenDayActivitySaveData>));
                
                gen_to_be_invoked.SaveSevenDayDiamondData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a GuildCommonSaveData from slot 2 to SaveGuildData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGuildData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.GuildCommonSaveData _saveData = (IxdeZo.Data.GuildCommonSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.GuildCommonSaveData));
                
                gen_to_be_invoked.SaveGuildData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a GuildBossRewardSaveData from slot 2 to SaveGuildBossRewardData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGuildBossRewardData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.GuildBossRewardSaveData _saveData = (IxdeZo.Data.GuildBossRewardSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.GuildBossRewardSaveData));
                
                gen_to_be_invoked.SaveGuildBossRewardData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a WorldBossModuleSaveData from slot 2 to SaveWorldBossData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveWorldBossData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.WorldBossModuleSaveData _saveData = (IxdeZo.Data.WorldBossModuleSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.WorldBossModuleSaveData));
                
                gen_to_be_invoked.SaveWorldBossData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a GuildBattleSaveData from slot 2 to SaveGuildBattleData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGuildBattleData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.GuildBattleSaveData _saveData = (IxdeZo.Data.GuildBattleSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.GuildBattleSaveData));
                
                gen_to_be_invoked.SaveGuildBattleData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a BlackListSaveData from slot 2 to SaveBlackListData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveBlackListData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.BlackListSaveData _saveData = (IxdeZo.Data.BlackListSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.BlackListSaveData));
                
                gen_to_be_invoked.SaveBlackListData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads an EquipJewelSaveData list from slot 2 and a Dictionary&lt;int, int&gt; from slot
        /// 3. For the dictionary, GetObject must produce a Dictionary&lt;int, int&gt; or the cast
        /// throws, so a Lua table meant for it should carry integer keys and integer values.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveAllJewelData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.EquipJewelSaveData> _equipJewelList = (System.Collections.Generic.List<IxdeZo.Data.EquipJewelSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.EquipJewelSaveData>));
                System.Collections.Generic.Dictionary<int, int> _unlockJewelDict = (System.Collections.Generic.Dictionary<int, int>)translator.GetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, int>));
                
                gen_to_be_invoked.SaveAllJewelData( _equipJewelList, _unlockJewelDict );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads two Dictionary&lt;int, bool&gt; values from slots 2 and 3. They have the same
        /// type, so the caller's order alone maps them to the two parameters.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveJewelLevelData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.Dictionary<int, bool> _jewelLevelDict = (System.Collections.Generic.Dictionary<int, bool>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, bool>));
                System.Collections.Generic.Dictionary<int, bool> _unlockJewelLevelDict = (System.Collections.Generic.Dictionary<int, bool>)translator.GetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, bool>));
                
                gen_to_be_invoked.SaveJewelLevelData( _jewelLevelDict, _unlockJewelLevelDict );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a PetActivitySaveData and forwards it as the only argument to
        /// SavePetActivityData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SavePetActivityData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.PetActivitySaveData data = (IxdeZo.Data.PetActivitySaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.PetActivitySaveData));
                
                gen_to_be_invoked.SavePetActivityData( data );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes a string from slot 2 and a CommonRewardData list from slot 3, then calls
        /// SendDrawingResult. Despite the Send name, it pushes nothing back and returns 0 results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SendDrawingResult(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                string _drawType = LuaAPI.lua_tostring(L, 2);
                System.Collections.Generic.List<IxdeZo.Data.CommonRewardData> _petItemdataList = (System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>));
                
                gen_to_be_invoked.SendDrawingResult( _drawType, _petItemdataList );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads seven arguments from slots 2 to 8: a string, a CommonRewardData list, four
        /// integers and a boolean. None is checked here, so a missing trailing argument reaches
        /// SendPetActivityResult as null, 0 or false according to its slot.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SendPetActivityResult(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                string _dataKey = LuaAPI.lua_tostring(L, 2);
                System.Collections.Generic.List<IxdeZo.Data.CommonRewardData> _petItemdataList = (System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>));
                // Each of the four counts is read with xlua_tointeger. Following Lua's
                // lua_tointeger rule, a nil or non-numeric value gives 0 rather than an error.
                int _level = LuaAPI.xlua_tointeger(L, 4);
                int _turnCnt = LuaAPI.xlua_tointeger(L, 5);
                int _goldCnt = LuaAPI.xlua_tointeger(L, 6);
                int _diamondCnt = LuaAPI.xlua_tointeger(L, 7);
                // Uses Lua truthiness: only nil and false become false. A Lua caller passing 0 or
                // an empty string therefore sends true.
                bool _isLucky = LuaAPI.lua_toboolean(L, 8);
                
                gen_to_be_invoked.SendPetActivityResult( _dataKey, _petItemdataList, _level, _turnCnt, _goldCnt, _diamondCnt, _isLucky );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// The widest call here, with eight arguments in slots 2 to 9. The first seven are all
        /// Dictionary&lt;int, int&gt; (item use, store, killed resource stage, killed miracle boss,
        /// cleaned miracle boss, cleaned dungeon and cleaned normal stage counts), followed by a
        /// GameCountSaveData. Because the seven dictionaries share one type, shifting any of them
        /// by one slot goes unnoticed and silently moves counts into the wrong parameter.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGameCountData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.Dictionary<int, int> _useCommonItemCountDict = (System.Collections.Generic.Dictionary<int, int>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, int>));
                System.Collections.Generic.Dictionary<int, int> _storeCountDict = (System.Collections.Generic.Dictionary<int, int>)translator.GetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, int>));
                System.Collections.Generic.Dictionary<int, int> _killedResourceStageCountDict = (System.Collections.Generic.Dictionary<int, int>)translator.GetObject(L, 4, typeof(System.Collections.Generic.Dictionary<int, int>));
                System.Collections.Generic.Dictionary<int, int> _killedMiracleBossStageCountDict = (System.Collections.Generic.Dictionary<int, int>)translator.GetObject(L, 5, typeof(System.Collections.Generic.Dictionary<int, int>));
                System.Collections.Generic.Dictionary<int, int> _cleanMiracleBossStageCountDict = (System.Collections.Generic.Dictionary<int, int>)translator.GetObject(L, 6, typeof(System.Collections.Generic.Dictionary<int, int>));
                System.Collections.Generic.Dictionary<int, int> _cleanDungeonStageCountDict = (System.Collections.Generic.Dictionary<int, int>)translator.GetObject(L, 7, typeof(System.Collections.Generic.Dictionary<int, int>));
                System.Collections.Generic.Dictionary<int, int> _cleanNormalStageCountDict = (System.Collections.Generic.Dictionary<int, int>)translator.GetObject(L, 8, typeof(System.Collections.Generic.Dictionary<int, int>));
                // Slot 9 is cast to the save-data object, so a Lua caller that omits one
                // dictionary puts the object into the last dictionary slot. The cast on that slot
                // then fails.
                IxdeZo.Data.GameCountSaveData _saveData = (IxdeZo.Data.GameCountSaveData)translator.GetObject(L, 9, typeof(IxdeZo.Data.GameCountSaveData));
                
                gen_to_be_invoked.SaveGameCountData( _useCommonItemCountDict, _storeCountDict, _killedResourceStageCountDict, _killedMiracleBossStageCountDict, _cleanMiracleBossStageCountDict, _cleanDungeonStageCountDict, _cleanNormalStageCountDict, _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 into a TotemSaveData list for SaveTotemData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveTotemData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                System.Collections.Generic.List<IxdeZo.Data.TotemSaveData> _saveData = (System.Collections.Generic.List<IxdeZo.Data.TotemSaveData>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.TotemSaveData>));
                
                gen_to_be_invoked.SaveTotemData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes an AdventureSaveData from slot 2 to SaveAdventureData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveAdventureData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.AdventureSaveData _saveData = (IxdeZo.Data.AdventureSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.AdventureSaveData));
                
                gen_to_be_invoked.SaveAdventureData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a GameSettingSaveData from slot 2 to SaveGameSettingData.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveGameSettingData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.GameSettingSaveData _saveData = (IxdeZo.Data.GameSettingSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.GameSettingSaveData));
                
                gen_to_be_invoked.SaveGameSettingData( _saveData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads five arguments in mixed forms: a string in slot 2, a UsedItemType in slot 3, a
        /// string in slot 4, an integer in slot 5 and a CommonRewardData list in slot 6. Each uses
        /// the reader that matches its type, and the values are forwarded in the same order.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SendStoreResult(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                string _storeResult = LuaAPI.lua_tostring(L, 2);
                // UsedItemType comes through the typed Get overload with an out variable, like
                // FLAttribute above, rather than GetObject and a cast.
                IxdeZo.Data.UsedItemType _itemType;translator.Get(L, 3, out _itemType);
                string _retCode = LuaAPI.lua_tostring(L, 4);
                // A missing or non-numeric slot 5 reads as 0, which SendStoreResult then receives
                // as the item id.
                int _buyNewItemId = LuaAPI.xlua_tointeger(L, 5);
                System.Collections.Generic.List<IxdeZo.Data.CommonRewardData> _itemdataList = (System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>)translator.GetObject(L, 6, typeof(System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>));
                
                gen_to_be_invoked.SendStoreResult( _storeResult, _itemType, _retCode, _buyNewItemId, _itemdataList );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes an FbFriendsSaveData from slot 2 and an FBInviteSaveData list from slot 3,
        /// forwarded in that order.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveFbFriendsReward(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                IxdeZo.Data.FbFriendsSaveData _saveData = (IxdeZo.Data.FbFriendsSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.FbFriendsSaveData));
                System.Collections.Generic.List<IxdeZo.Data.FBInviteSaveData> _inviteDicList = (System.Collections.Generic.List<IxdeZo.Data.FBInviteSaveData>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<IxdeZo.Data.FBInviteSaveData>));
                
                gen_to_be_invoked.SaveFbFriendsReward( _saveData, _inviteDicList );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// The only method callback that returns a value to Lua. It converts slot 2 to a string,
        /// calls ValidateLocalData and pushes the bool it returns. The 1 returned afterwards tells
        /// Lua that exactly one result, the boolean, is on the stack.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ValidateLocalData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                // A nil or missing key reaches ValidateLocalData as null, and a numeric key as its
                // string form.
                string handleKey = LuaAPI.lua_tostring(L, 2);
                
                    bool gen_ret = gen_to_be_invoked.ValidateLocalData( handleKey );
                // lua_pushboolean maps the C# bool directly, so Lua receives true or false and
                // never nil on the success path.
                LuaAPI.lua_pushboolean(L, gen_ret);
            
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes no arguments beyond the receiver and pushes nothing. Any result of
        /// SendServerDataRequest has to reach Lua by other means.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SendServerDataRequest(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
                
                gen_to_be_invoked.SendServerDataRequest(  );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 to a LitJson.JsonData. The cast rejects any converted object that is not
        /// a JsonData, and that exception is reported as a Lua error before HandleServerGameData
        /// runs.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HandleServerGameData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                LitJson.JsonData data = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                
                gen_to_be_invoked.HandleServerGameData( data );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Same single-JsonData shape as HandleServerGameData, forwarded to HandleOnUserSelectHero.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HandleOnUserSelectHero(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                LitJson.JsonData jsonData = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                
                gen_to_be_invoked.HandleOnUserSelectHero( jsonData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 to a JsonData and forwards it to HandleOnUserRefreshData, returning no
        /// results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HandleOnUserRefreshData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                LitJson.JsonData jsonData = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                
                gen_to_be_invoked.HandleOnUserRefreshData( jsonData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 to a JsonData and forwards it to HandleOnUserCreateHero. Exceptions
        /// thrown inside that handler also come back as a Lua error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HandleOnUserCreateHero(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                LitJson.JsonData jsonData = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                
                gen_to_be_invoked.HandleOnUserCreateHero( jsonData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Converts slot 2 to a JsonData and forwards it to HandleOnCrossDay, the last method
        /// callback registered above.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HandleOnCrossDay(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
            try {
            
                LitJson.JsonData jsonData = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                
                gen_to_be_invoked.HandleOnCrossDay( jsonData );
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        /// <summary>
        /// Backs the TotalKeyNum getter. Lua reaches it by property access, with the instance in
        /// slot 1 and no further arguments, and one integer result is pushed.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_TotalKeyNum(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Here the instance lookup sits inside the try, so a failure while fetching or
                // casting slot 1 is also reported through luaL_error.
                IxdeZo.Data.ServerDataManager gen_to_be_invoked = (IxdeZo.Data.ServerDataManager)translator.FastGetCSObj(L, 1);
                // xlua_pushinteger pushes TotalKeyNum as a Lua integer, so Lua sees it as a whole
                // number, not a float.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.TotalKeyNum);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when no exception occurred. It reports the single value pushed above.
            return 1;
        }
        
    }
}

/*
 * Exposes IxdeZo.Data.EquipInfo objects to Lua through xLua. __Register fills a method table, a
 * getter table and a setter table for instances, plus a class table whose constructor is
 * __CreateInstance. Every other static method is a lua_CSFunction callback stored in one of those
 * tables. Each callback finds the ObjectTranslator for the Lua state, reads the C# receiver from
 * stack slot 1 and any argument from slot 2, and calls the matching EquipInfo member. It then
 * pushes any result back to Lua. The int each callback returns is the number of values it leaves
 * for Lua: 1 for getters and value-returning methods, 0 for setters and void methods.
 */
using System;
using XLua;
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class IxdeZoDataEquipInfoWrap
    {
        /// <summary>
        /// The wrapper holds no state and all of its work is done by static members, so this
        /// constructor has nothing to set up.
        /// </summary>
        public IxdeZoDataEquipInfoWrap(){}
        /// <summary>
        /// Registration must run on a Lua state before Lua code uses EquipInfo. Object-side entries
        /// go between BeginObjectRegister and EndObjectRegister, and class-side entries go between
        /// BeginClassRegister and EndClassRegister. The negative indices used in between refer to
        /// the tables these Begin calls leave on the stack, so the pairs must stay balanced and in
        /// this order.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            // The translator maps Lua userdata to C# objects for this particular state. Each
            // callback below looks it up again from L instead of keeping it in a field.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The counts 0, 8, 26 and 4 size the metamethod, method, getter and setter tables.
            // They match the RegisterFunc calls that follow: eight at -3, twenty-six at -2 and
            // four at -1. Adding or removing a registration means changing the matching count
            // here.
            Utils.BeginObjectRegister(typeof(IxdeZo.Data.EquipInfo), L, translator, 0, 8, 26, 4, -1);
            // Index -3 is the method table, so colon calls from Lua such as equip:GetSaveData()
            // are resolved to the callbacks registered in this block.
            Utils.RegisterFunc(L, -3, "GetSaveData", (LuaDLL.lua_CSFunction)_m_GetSaveData);
            Utils.RegisterFunc(L, -3, "CompareTo", (LuaDLL.lua_CSFunction)_m_CompareTo);
            Utils.RegisterFunc(L, -3, "GetCopy", (LuaDLL.lua_CSFunction)_m_GetCopy);
            Utils.RegisterFunc(L, -3, "CreateColorAttribute", (LuaDLL.lua_CSFunction)_m_CreateColorAttribute);
            Utils.RegisterFunc(L, -3, "OnEquiped", (LuaDLL.lua_CSFunction)_m_OnEquiped);
            Utils.RegisterFunc(L, -3, "OnGetOff", (LuaDLL.lua_CSFunction)_m_OnGetOff);
            Utils.RegisterFunc(L, -3, "Sell", (LuaDLL.lua_CSFunction)_m_Sell);
            Utils.RegisterFunc(L, -3, "Melten", (LuaDLL.lua_CSFunction)_m_Melten);
            
			// Index -2 is the getter table. Reading a field from Lua, for example equip.Name, runs
			// the callback registered under that key.
			Utils.RegisterFunc(L, -2, "BaseAttribute", (LuaDLL.lua_CSFunction)_g_get_BaseAttribute);
            Utils.RegisterFunc(L, -2, "ID", (LuaDLL.lua_CSFunction)_g_get_ID);
            Utils.RegisterFunc(L, -2, "Name", (LuaDLL.lua_CSFunction)_g_get_Name);
            Utils.RegisterFunc(L, -2, "Description", (LuaDLL.lua_CSFunction)_g_get_Description);
            Utils.RegisterFunc(L, -2, "EquipPosition", (LuaDLL.lua_CSFunction)_g_get_EquipPosition);
            Utils.RegisterFunc(L, -2, "QualityLevel", (LuaDLL.lua_CSFunction)_g_get_QualityLevel);
            Utils.RegisterFunc(L, -2, "JewelNum", (LuaDLL.lua_CSFunction)_g_get_JewelNum);
            Utils.RegisterFunc(L, -2, "HasContainSuperJewel", (LuaDLL.lua_CSFunction)_g_get_HasContainSuperJewel);
            Utils.RegisterFunc(L, -2, "HasAvailableJewelNum", (LuaDLL.lua_CSFunction)_g_get_HasAvailableJewelNum);
            Utils.RegisterFunc(L, -2, "IsJewelAvailable", (LuaDLL.lua_CSFunction)_g_get_IsJewelAvailable);
            Utils.RegisterFunc(L, -2, "DisplayLevel", (LuaDLL.lua_CSFunction)_g_get_DisplayLevel);
            Utils.RegisterFunc(L, -2, "MatchedType", (LuaDLL.lua_CSFunction)_g_get_MatchedType);
            Utils.RegisterFunc(L, -2, "SellPrice", (LuaDLL.lua_CSFunction)_g_get_SellPrice);
            Utils.RegisterFunc(L, -2, "LocalName", (LuaDLL.lua_CSFunction)_g_get_LocalName);
            Utils.RegisterFunc(L, -2, "LocalDes", (LuaDLL.lua_CSFunction)_g_get_LocalDes);
            Utils.RegisterFunc(L, -2, "IsNew", (LuaDLL.lua_CSFunction)_g_get_IsNew);
            Utils.RegisterFunc(L, -2, "MatchCurHero", (LuaDLL.lua_CSFunction)_g_get_MatchCurHero);
            Utils.RegisterFunc(L, -2, "ColorAttribute", (LuaDLL.lua_CSFunction)_g_get_ColorAttribute);
            Utils.RegisterFunc(L, -2, "EquipColor", (LuaDLL.lua_CSFunction)_g_get_EquipColor);
            Utils.RegisterFunc(L, -2, "MeltValue", (LuaDLL.lua_CSFunction)_g_get_MeltValue);
            Utils.RegisterFunc(L, -2, "IsEquiped", (LuaDLL.lua_CSFunction)_g_get_IsEquiped);
            Utils.RegisterFunc(L, -2, "FinalAttribute", (LuaDLL.lua_CSFunction)_g_get_FinalAttribute);
            Utils.RegisterFunc(L, -2, "Owner", (LuaDLL.lua_CSFunction)_g_get_Owner);
            Utils.RegisterFunc(L, -2, "Point", (LuaDLL.lua_CSFunction)_g_get_Point);
            Utils.RegisterFunc(L, -2, "EquipNameTag", (LuaDLL.lua_CSFunction)_g_get_EquipNameTag);
            Utils.RegisterFunc(L, -2, "EquipDesTag", (LuaDLL.lua_CSFunction)_g_get_EquipDesTag);
            // Index -1 is the setter table. Only these four names have setter entries, so the
            // other twenty-two getters above are read-only from Lua through this wrapper.
            Utils.RegisterFunc(L, -1, "BaseAttribute", (LuaDLL.lua_CSFunction)_s_set_BaseAttribute);
            Utils.RegisterFunc(L, -1, "ColorAttribute", (LuaDLL.lua_CSFunction)_s_set_ColorAttribute);
            Utils.RegisterFunc(L, -1, "EquipNameTag", (LuaDLL.lua_CSFunction)_s_set_EquipNameTag);
            Utils.RegisterFunc(L, -1, "EquipDesTag", (LuaDLL.lua_CSFunction)_s_set_EquipDesTag);
            
			// The five null arguments add no further lookup hooks, so the instance surface seen by
			// Lua is exactly the three tables filled above.
			Utils.EndObjectRegister(typeof(IxdeZo.Data.EquipInfo), L, translator, null, null, null, null, null);

            // __CreateInstance becomes the function run when Lua calls the class itself. The 1, 0,
            // 0 counts reserve one class field and no static getters or setters, which matches the
            // single RegisterObject call below.
            Utils.BeginClassRegister(typeof(IxdeZo.Data.EquipInfo), L, __CreateInstance, 1, 0, 0);
			
			
            // Index -4 is the class field table. This entry is the one class field counted above,
            // and it lets Lua read the System.Type of EquipInfo.
            Utils.RegisterObject(L, translator, -4, "UnderlyingSystemType", typeof(IxdeZo.Data.EquipInfo));
            Utils.EndClassRegister(typeof(IxdeZo.Data.EquipInfo), L, translator);
        }
        
        /// <summary>
        /// Picks one of two EquipInfo constructors by argument count and type. Slot 1 holds the
        /// class table that Lua called, so the real arguments start at slot 2. For example,
        /// EquipInfo(data) gives a stack top of 2, and EquipInfo(save, hero) gives a top of 3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // One argument that can be assigned to EquipData selects the first constructor. A
                // two-slot stack holding anything else, such as a number, fails both checks and
                // falls through to the invalid-arguments error.
                if (LuaDLL.Lua.lua_gettop(L) == 2 && translator.Assignable<IxdeZo.Data.EquipData>(L, 2))
                {
                    IxdeZo.Data.EquipData _langData = (IxdeZo.Data.EquipData)translator.GetObject(L, 2, typeof(IxdeZo.Data.EquipData));
                    
                        IxdeZo.Data.EquipInfo gen_ret = new IxdeZo.Data.EquipInfo(_langData);
        			translator.Push(L, gen_ret);
    			
                    
                    // Returning 1 makes the newly pushed EquipInfo the single value Lua receives
                    // from the constructor call.
                    return 1;
                }
                // Both checks must pass for this overload, and the order is fixed: save data in
                // slot 2, hero in slot 3. Passing them in the reverse order fails the Assignable
                // tests.
                if (LuaDLL.Lua.lua_gettop(L) == 3 && translator.Assignable<IxdeZo.Data.EquipSaveData>(L, 2) && translator.Assignable<IxdeZo.Data.HeroInfo>(L, 3)) 
                {
                    IxdeZo.Data.EquipSaveData _langData = (IxdeZo.Data.EquipSaveData)translator.GetObject(L, 2, typeof(IxdeZo.Data.EquipSaveData));
                    IxdeZo.Data.HeroInfo _hero = (IxdeZo.Data.HeroInfo)translator.GetObject(L, 3, typeof(IxdeZo.Data.HeroInfo));
                    
                        IxdeZo.Data.EquipInfo gen_ret = new IxdeZo.Data.EquipInfo(_langData, _hero);
        			translator.Push(L, gen_ret);
    			
                    
                    return 1;
                }
            }
            catch(System.Exception gen_e) {
                // An exception thrown by either constructor, or during argument conversion, is
                // raised in Lua as an error. The error text is "c# exception:" followed by the
                // exception's text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when neither overload matched, for example with no arguments, three or
            // more arguments, or arguments of the wrong types.
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to IxdeZo.Data.EquipInfo constructor!");
        }
        
        /// <summary>
        /// Backs equip:GetSaveData(). The colon call puts the receiver in slot 1, and nothing else
        /// is read from the stack. The EquipSaveData returned is passed to Lua through the
        /// translator's generic Push.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetSaveData(System.IntPtr L)
        {
			
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // FastGetCSObj maps the userdata in slot 1 back to its C# object, and the cast gives
            // the receiver whose member is called.
            IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
            
            
            
            try {
                
                    IxdeZo.Data.EquipSaveData gen_ret = gen_to_be_invoked.GetSaveData(  );
        			translator.Push(L, gen_ret);
			
			
			
			
			
			
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Lua takes the topmost values as results, so returning 1 hands back the pushed save
            // data rather than the receiver still sitting in slot 1.
            return 1;
        }
        
        
        /// <summary>
        /// Backs equip:CompareTo(other). The other EquipInfo comes from slot 2, and Lua receives
        /// the same integer that EquipInfo.CompareTo returns.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CompareTo(System.IntPtr L)
        {
			
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
            
            
            
            try {
                // The argument is converted inside the try block, so a failure to turn slot 2 into
                // an EquipInfo is reported as a Lua error.
                IxdeZo.Data.EquipInfo _equip = (IxdeZo.Data.EquipInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.EquipInfo));
                
                    int gen_ret = gen_to_be_invoked.CompareTo( _equip );
                    // The int result is pushed as a plain Lua integer, not as a wrapped object.
                    LuaDLL.Lua.xlua_pushinteger(L, gen_ret);
			
			
			
			
			
			
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Backs equip:GetCopy() and returns to Lua whatever EquipInfo the C# GetCopy produces.
        /// Whether that is a distinct object from the receiver is decided by GetCopy, not by this
        /// wrapper.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetCopy(System.IntPtr L)
        {
			
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
            
            
            
            try {
                
                    IxdeZo.Data.EquipInfo gen_ret = gen_to_be_invoked.GetCopy(  );
        			translator.Push(L, gen_ret);
			
			
			
			
			
			
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Backs equip:CreateColorAttribute(color). It reads an EquipColor from slot 2 and returns
        /// nothing to Lua, so any effect shows only in the receiver's state, such as through the
        /// ColorAttribute getter.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateColorAttribute(System.IntPtr L)
        {
			
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
            
            
            
            try {
                // The typed out overload of translator.Get picks the conversion for EquipColor
                // from the declared type of _color.
                IxdeZo.Data.EquipColor _color;translator.Get(L, 2, out _color);
                
                gen_to_be_invoked.CreateColorAttribute( _color );
                
                
                
			
			
			
			
			
			
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Zero results, so the call evaluates to no value in Lua.
            return 0;
        }
        
        /// <summary>
        /// Backs equip:OnEquiped() with no arguments and no results. Only slot 1 is read, so any
        /// extra arguments passed from Lua are ignored.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnEquiped(System.IntPtr L)
        {
			
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
            
            
            
            try {
                
                gen_to_be_invoked.OnEquiped(  );
                
                
                
			
			
			
			
			
			
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Backs equip:OnGetOff(). Like OnEquiped, it reads only the receiver and leaves no result
        /// for Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnGetOff(System.IntPtr L)
        {
			
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
            
            
            
            try {
                
                gen_to_be_invoked.OnGetOff(  );
                
                
                
			
			
			
			
			
			
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Backs equip:Sell(). It reads only the receiver, ignores extra arguments and returns no
        /// value to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Sell(System.IntPtr L)
        {
			
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
            
            
            
            try {
                
                gen_to_be_invoked.Sell(  );
                
                
                
			
			
			
			
			
			
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Backs equip:Melten(). It reads only the receiver, ignores extra arguments and returns no
        /// value to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Melten(System.IntPtr L)
        {
			
			
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
            
            
            
            try {
                
                gen_to_be_invoked.Melten(  );
                
                
                
			
			
			
			
			
			
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        
        /// <summary>
        /// Getter for equip.BaseAttribute. In the getters and setters the receiver is fetched
        /// inside the try block, so a failed fetch of slot 1 also becomes a Lua error here. The
        /// value goes through the generic Push, and it can be replaced through
        /// _s_set_BaseAttribute.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BaseAttribute(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.BaseAttribute);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ID(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // ID is pushed as a plain Lua integer.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.ID);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Name(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // lua_pushstring hands Lua a string value built from the C# string.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.Name);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Description(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // The Description string is pushed the same way as Name.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.Description);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_EquipPosition(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Enum-valued properties use the type-specific PushIxdeZoDataEquipPos instead of
                // the generic Push used for object-valued properties.
                translator.PushIxdeZoDataEquipPos(L, gen_to_be_invoked.EquipPosition);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_QualityLevel(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // QualityLevel reaches Lua as an integer.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.QualityLevel);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_JewelNum(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // JewelNum reaches Lua as an integer.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.JewelNum);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_HasContainSuperJewel(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Pushed with lua_pushboolean, so Lua sees true or false.
                LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.HasContainSuperJewel);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_HasAvailableJewelNum(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Pushed with xlua_pushinteger, so Lua receives a number, not a boolean, even
                // though the name begins with Has.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.HasAvailableJewelNum);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsJewelAvailable(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Pushed with lua_pushboolean, so Lua sees true or false.
                LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.IsJewelAvailable);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_DisplayLevel(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // DisplayLevel is pushed as an integer. It is a separate property from
                // QualityLevel and has its own getter.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.DisplayLevel);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MatchedType(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Uses the type-specific push for the MatchedHeroType enum, as EquipPosition does
                // for its own enum.
                translator.PushIxdeZoDataMatchedHeroType(L, gen_to_be_invoked.MatchedType);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_SellPrice(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // SellPrice is pushed as an integer. Reading it has no effect on the receiver; the
                // Sell method is the separate callback that acts on it.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.SellPrice);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_LocalName(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // LocalName is a separate string property from Name, and each has its own getter.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.LocalName);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_LocalDes(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // LocalDes is pushed as a Lua string, separately from Description.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.LocalDes);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsNew(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // IsNew is pushed with lua_pushboolean.
                LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.IsNew);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MatchCurHero(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // MatchCurHero is pushed with lua_pushboolean.
                LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.MatchCurHero);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ColorAttribute(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Read side of ColorAttribute. The write side is _s_set_ColorAttribute, which
                // takes an FLAttribute, whereas BaseAttribute takes an SLAttribute.
                translator.Push(L, gen_to_be_invoked.ColorAttribute);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_EquipColor(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Uses the type-specific push for the EquipColor enum, the same type that
                // CreateColorAttribute reads from slot 2.
                translator.PushIxdeZoDataEquipColor(L, gen_to_be_invoked.EquipColor);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MeltValue(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // MeltValue is pushed as an integer. Reading it has no effect; Melten is the
                // separate method callback.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.MeltValue);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsEquiped(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // IsEquiped is pushed with lua_pushboolean. It is read-only here, since OnEquiped
                // and OnGetOff are the callbacks that act on the receiver.
                LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.IsEquiped);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_FinalAttribute(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // FinalAttribute goes through the generic Push and has no setter entry, so Lua can
                // read it but not assign it.
                translator.Push(L, gen_to_be_invoked.FinalAttribute);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Owner(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Owner is pushed through the generic Push and has no setter entry.
                translator.Push(L, gen_to_be_invoked.Owner);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Point(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Point reaches Lua as an integer.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Point);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_EquipNameTag(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Read side of EquipNameTag, pushed as a Lua string. It is one of the two string
                // properties Lua can also write.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.EquipNameTag);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_EquipDesTag(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // Read side of EquipDesTag, pushed as a Lua string. It is one of the two string
                // properties Lua can also write.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.EquipDesTag);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Runs for equip.BaseAttribute = v in Lua. The receiver is in slot 1 and the new value in
        /// slot 2, and nothing is returned.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_BaseAttribute(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // The value in slot 2 is converted to SLAttribute by the typed out overload of
                // translator.Get before the assignment.
                IxdeZo.Data.SLAttribute gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.BaseAttribute = gen_value;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Runs for equip.ColorAttribute = v. The value in slot 2 is converted to FLAttribute, the
        /// type the getter side also exposes.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_ColorAttribute(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                // The conversion happens inside the try block, so a value that cannot be turned
                // into an FLAttribute is reported as a Lua error and no assignment takes place.
                IxdeZo.Data.FLAttribute gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.ColorAttribute = gen_value;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Runs for equip.EquipNameTag = s. lua_tostring reads slot 2 and the result is stored
        /// directly on the receiver.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_EquipNameTag(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.EquipNameTag = LuaDLL.Lua.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Runs for equip.EquipDesTag = s. It reads slot 2 with lua_tostring, the same way as the
        /// EquipNameTag setter.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_EquipDesTag(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.EquipInfo gen_to_be_invoked = (IxdeZo.Data.EquipInfo)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.EquipDesTag = LuaDLL.Lua.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters leave no results, so the assignment evaluates to nothing in Lua.
            return 0;
        }
		
		
    }
}

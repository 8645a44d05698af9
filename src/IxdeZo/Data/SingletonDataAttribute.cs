/*
 * Builds an attribute-driven registry of data phases: LocalDataManager.InitDataAttri reads
 * comma-separated type names from the SearchClasses resource, finds each type's parameterless
 * methods marked with SingletonDataAttribute, and groups them by the attribute's Type string
 * together with the type's singleton instance. InitData, InitEventListener, InitAllDataForNewHero
 * and LoadAllData then invoke every entry of a fixed group, and each entry first runs the methods
 * named in its BaseDatas so those execute before it. Saving, refreshing and resetting are instead
 * fixed sequences of calls on individual managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using XLua;
using IxdeZo.AB;
using IxdeZo.AntiCheat;

namespace IxdeZo.Data
{
    /// <summary>
    /// Type names the group; each BaseDatas item names a dependency as full class name, a dot and a
    /// method name, resolved within the same group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SingletonDataAttribute : Attribute
    {
        public readonly string Type;
        public readonly string[] BaseDatas;

        public SingletonDataAttribute(string type, params string[] baseList)
        {
            Type = type;
            BaseDatas = baseList;
        }
    }

    /// <summary>
    /// One registered method bound to its singleton instance; IsInvoked makes Invoke run the method
    /// at most once until the flag is reset, as LoadAllData does.
    /// </summary>
    public class DataAttriClass
    {
        public MethodInfo Method;
        public System.Object Target;
        public bool IsInvoked;
        public string Type;
        public string Name;
        public List<string> BasedDatas;

        /// <summary>
        /// Shared empty argument array, usable because only parameterless methods are registered.
        /// </summary>
        static object[] emptyParamList = new object[] { };

        public DataAttriClass(MethodInfo method, System.Object target, string type, string name, string[] baseDatas)
        {
            Method = method;
            Target = target;
            Type = type;
            Name = name;
            BasedDatas = baseDatas.ToList();
            IsInvoked = false;
        }

        /// <summary>
        /// Dependencies run first, recursively through their own Invoke. IsInvoked is set only
        /// after the method returns, so dependencies must not form a cycle or the recursion never
        /// ends; an exception leaves the flag false, so a later Invoke retries the method.
        /// </summary>
        public void Invoke()
        {
            if(!IsInvoked)
            {
                InvokeBasedDatas();

                Method.Invoke(Target, emptyParamList);
                IsInvoked = true;
            }
        }

        public void InvokeBasedDatas()
        {
            List<DataAttriClass> dataAttries = LocalDataManager.Instance.DataAttriClasses[Type];
            for(int i = 0; i < BasedDatas.Count; i++)
            {
                string name = BasedDatas[i];
                // Example: for "A.B.Load" the last dot is at index 3, giving class "A.B" and
                // method "Load". A name without a dot gives -1 and Substring throws
                // ArgumentOutOfRangeException.
                int splitIndex = name.LastIndexOf('.');
                string className = name.Substring(0, splitIndex);
                string methodName = name.Substring(splitIndex + 1, name.Length - splitIndex - 1);

                // A dependency that is not registered or has already run is skipped silently; only
                // the first match is used.
                DataAttriClass basedData = dataAttries.Find(d => d.Name == className && d.Method.Name == methodName && !d.IsInvoked);
                if(basedData != null)
                {
                    basedData.Invoke();
                }
            }
        }

        /// <summary>
        /// Only logs, so registration continues whatever it finds: an entry whose Name equals a
        /// dependency string and which itself lists this entry's Name is reported.
        /// </summary>
        public void CheckConflict()
        {
            List<DataAttriClass> dataAttries = LocalDataManager.Instance.DataAttriClasses[Type];
            for(int i = 0; i < BasedDatas.Count; i++)
            {
                string name = BasedDatas[i];
                DataAttriClass basedData = dataAttries.Find(d => d.Name == name);
                if(basedData != null)
                {
                    if(basedData.BasedDatas.Contains(this.Name))
                    {
                        Debug.Log("conflict between " + this.Name + " and " + name);
                    }
                }
            }
        }
    }

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class LocalDataManager : Singleton<LocalDataManager>
    {
        /// <summary>
        /// Entries keep registration order, following SearchClasses and then the methods returned
        /// by GetMethods, which is the order the phases invoke them in.
        /// </summary>
        public Dictionary<string, List<DataAttriClass>> DataAttriClasses = new Dictionary<string, List<DataAttriClass>>();

        /// <summary>
        /// Accepts methods with exactly one SingletonDataAttribute declared on them, no parameters
        /// and no open generic parameters, so Invoke can call them with an empty argument array.
        /// </summary>
        static Func<MethodInfo, bool> dataMethodFilter = (MethodInfo m) =>
        {
            return m.GetCustomAttributes(typeof(SingletonDataAttribute), false).Length == 1 &&
                 m.GetParameters().Length == 0 && !m.ContainsGenericParameters;
        };

        public void InitDataAttri()
        {
            string[] classList = Resources.Load<TextAsset>("SearchClasses").ToString().Split(',');
            for (int i = 0; i < classList.Length; i++)
            {
                // An unresolved name leaves t null, and a base type without a public static
                // Instance leaves instanceProp null; either throws once used and stops
                // registration of the remaining classes.
                Type t = Type.GetType(classList[i]);
                PropertyInfo instanceProp = t.BaseType.GetProperty("Instance", System.Reflection.BindingFlags.Public |
                                                                    System.Reflection.BindingFlags.Static);

                MethodInfo[] methods = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                MethodInfo[] mi = methods.Where(dataMethodFilter).ToArray();

                for (int j = 0; j < mi.Length; j++)
                {
                    SingletonDataAttribute attri = System.Attribute.GetCustomAttribute(mi[j], typeof(SingletonDataAttribute)) as SingletonDataAttribute;
                    if(!DataAttriClasses.ContainsKey(attri.Type))
                    {
                        DataAttriClasses.Add(attri.Type, new List<DataAttriClass>());
                    }

                    // A static getter ignores its target argument; the returned singleton is
                    // stored so Invoke calls the method on it.
                    System.Object obj = instanceProp.GetValue(t, null);

                    DataAttriClasses[attri.Type].Add(new DataAttriClass(mi[j], obj, attri.Type, t.FullName, attri.BaseDatas));
                }
            }

            CheckConflict();
        }

        public void CheckConflict()
        {
            foreach(var list in DataAttriClasses.Values)
            {
                foreach(var data in list)
                {
                    data.CheckConflict();
                }
            }
        }

        /// <summary>
        /// InitDataAttri must run first, since indexing a missing "Init" group throws
        /// KeyNotFoundException. The two prefabs and the localization data are set up before any
        /// Init method runs; each failure is logged and the rest still run.
        /// </summary>
        public void InitData()
        {
            GameObject localDataTarget = (GameObject)GameObject.Instantiate(AssetBundleManager.Instance.AssetBundleData.LoadAsset("localdata"));
            GameObject uniDataTarget = (GameObject)GameObject.Instantiate(AssetBundleManager.Instance.AssetBundleData.LoadAsset("unidata"));

            Singleton<LocalizationHelper>.Instance.InitLocalData();

            List<DataAttriClass> list = DataAttriClasses["Init"];
            foreach(var m in list)
            {
                try 
                {
                    m.Invoke();
                }
                catch(System.Exception e)
                {
                    Debug.Log(m.Name + e.ToString());
                }
            }
        }

        /// <summary>
        /// Unlike InitData there is no try/catch, so one failing listener stops the remaining ones.
        /// </summary>
        public void InitEventListener()
        {
            MonoSingleton<PopupManager>.Instance.Init();

            List<DataAttriClass> list = DataAttriClasses["InitEventListener"];
            foreach(var m in list)
            {
                m.Invoke();
            }
        }

        /// <summary>
        /// Hero data is initialized before the NewHeroData group; the flags are not reset here, so
        /// a second call skips entries that already completed.
        /// </summary>
        public void InitAllDataForNewHero()
        {
            User.Me.CurHero.InitHeroData();

            List<DataAttriClass> list = DataAttriClasses["NewHeroData"];
            foreach(var m in list)
            {
                m.Invoke();
            }
        }

        /// <summary>
        /// Not attribute-driven: each manager's save is called explicitly in this fixed order,
        /// ending with the Lua data.
        /// </summary>
        public void SaveAllData()
        {
            User.Me.CurHero.SaveHeroData();
            Singleton<StoreManager>.Instance.SaveCommonStoreData();
            Singleton<GeniusStoreManager>.Instance.SaveGeniusStoreSaveData();
            Singleton<EDTaskManager>.Instance.Save();
            Singleton<GameStatisticsData>.Instance.Save();
            Singleton<UpgradeManager>.Instance.Save();
            Singleton<SignUpManager>.Instance.SaveSignUpManagerData();
            Singleton<PrivilegeManager>.Instance.Save();
            Singleton<GameSetting>.Instance.Save();
            Singleton<DailyDataManager>.Instance.Save();
            Singleton<FensaVel.Guider.GuiderManager>.Instance.Save();
            Singleton<OffLineRewardManager>.Instance.Save();
            Singleton<SecretStageManager>.Instance.Save();
            Singleton<DressStoreManager>.Instance.Save();
            Singleton<OffLineRewardManager>.Instance.Save();
            Singleton<HappySevenDayManager>.Instance.Save();
            Singleton<EDStageChestManager>.Instance.SaveStageChestData();

            Singleton<PetManager>.Instance.SavePetData();
            Singleton<PetManager>.Instance.SavePetFragData();
            Singleton<PetManager>.Instance.SavePetSlotData();
            Singleton<PetDrawingManager>.Instance.SavePetDrawingData();
            Singleton<PetDrawingManager>.Instance.SavePetEggData();
            Singleton<GuildTaskManager>.Instance.Save();
            Singleton<GuildTaskManager>.Instance.SaveTaskList();
            Singleton<GuildStoreManager>.Instance.Save();
            Singleton<GuildDataManager>.Instance.SaveGuildCommonData();
            Singleton<GuildDataManager>.Instance.SaveGuildBossRewardData();
            Singleton<ChatRoomDataManager>.Instance.SaveGuildChatLastTime();
            Singleton<ChatRoomDataManager>.Instance.SaveBlackListData();
            Singleton<WorldBossManager>.Instance.SaveWorldBossModuleCommonData();
            Singleton<JewelManager>.Instance.SaveJewelList();
            Singleton<JewelManager>.Instance.SaveJewelTaskData();
            Singleton<PetActivityManager>.Instance.Save();
            Singleton<AdventureManager>.Instance.SaveAdventureData();
            Singleton<TotemManager>.Instance.SaveTotemData();
            Singleton<WeeklyActivityManager>.Instance.Save();
            Singleton<GameCountManager>.Instance.Save();
            Singleton<WorldStoreManager>.Instance.Save();
            Singleton<IxdeZo.Lua.LuaDataManager>.Instance.SaveLuaData();
        }

        /// <summary>
        /// Flags are reset first so every LoadData entry runs again on each load. Failures are
        /// logged with class and method name and reported to AntiCheatManager while the loop
        /// continues; Lua data loads after every registered method.
        /// </summary>
        public void LoadAllData()
        {
            User.Me.CurHero.LoadHeroData();
            
            List<DataAttriClass> list = DataAttriClasses["LoadData"];
            list.ForEach((DataAttriClass t) => { t.IsInvoked = false; });
            foreach(var m in list)
            {
                try
                {
                    m.Invoke();
                }
                catch (Exception e)
                {
                    string exString = "异常class and function = " + m.Name + "." + m.Method.Name;
                    Debug.Log(exString);
                    Debug.Log (e.ToString ());
                    MonoSingleton<AntiCheatManager>.Instance.SendSuspection(exString + "  ----- ex = " + e.ToString());
                }
            }

            Singleton<IxdeZo.Lua.LuaDataManager>.Instance.LoadLuaData();
        }

        /// <summary>
        /// Each manager refreshes in turn, and the TotalPower/RefreshAll event is cast only after
        /// all of them are current.
        /// </summary>
        public void Refresh()
        {
            User.Me.CurHero.RefreshData();
            Singleton<FensaVel.Guider.GuiderManager>.Instance.Refresh();
            Singleton<EDTaskManager>.Instance.RefreshData();
            Singleton<UpgradeManager>.Instance.RefreshData();
            Singleton<StageManager>.Instance.Refresh();
            Singleton<HappySevenDayManager>.Instance.RefreshData();
            Singleton<PetManager>.Instance.RefreshPetSlot();
            Singleton<NewLogicManager>.Instance.Refresh();
            Singleton<StageStateManager>.Instance.Refresh();
            Singleton<GuildTaskManager>.Instance.RefreshData();
            Singleton<AdventureManager>.Instance.RefreshData();
            Singleton<GameCountManager>.Instance.RefreshData();
            Singleton<FbFriendsManager>.Instance.Refresh();
            Singleton<IxdeZo.Lua.LuaDataManager>.Instance.RefreshLuaData();

            //Refresh all data
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "RefreshAll");
        }

        /// <summary>
        /// Resets each listed manager to new-hero defaults through an explicit list rather than the
        /// NewHeroData group.
        /// </summary>
        public void ResetData()
        {
            Singleton<StageStateManager>.Instance.InitNewHeroData();
            Singleton<EDTaskManager>.Instance.InitNewHeroData();
            Singleton<StoreManager>.Instance.InitNewHeroData();
            Singleton<EDActivityManager>.Instance.InitNewHeroData();
            Singleton<MonthCardManager>.Instance.InitNewHeroData();
            Singleton<DressStoreManager>.Instance.ReSetHeroData();
            Singleton<GeniusStoreManager>.Instance.InitNewHeroData();
            Singleton<SecretStageManager>.Instance.InitNewHeroData();
            Singleton<GameStatisticsData>.Instance.InitNewHeroData();
            Singleton<PrivilegeManager>.Instance.InitNewHeroData();
            Singleton<DailyDataManager>.Instance.InitNewHeroData();
            Singleton<MagicCardManager>.Instance.InitNewHeroData();
            Singleton<UpgradeManager>.Instance.InitNewHeroData();
            Singleton<TurnPlateManager>.Instance.InitNewHeroData();
            Singleton<FensaVel.Guider.GuiderManager>.Instance.InitNewHeroData();
            Singleton<FensaVel.UI.MMUIManager>.Instance.ResetUIWindow();
            Singleton<EDStageChestManager>.Instance.InitNewHeroData();
            Singleton<PvpManager>.Instance.InitNewHeroData();
            Singleton<PetManager>.Instance.InitNewHeroData();
            Singleton<PetDrawingManager>.Instance.ResetPetDrawing();
            Singleton<HappySevenDayManager>.Instance.InitNewHeroData();
            Singleton<GuildStoreManager>.Instance.InitNewHeroData();
            Singleton<GuildTaskManager>.Instance.InitNewHeroData();
            Singleton<EDTotalRankManager>.Instance.InitNewHeroData();
            Singleton<StageManager>.Instance.InitNewHeroData();
            Singleton<JewelManager>.Instance.InitNewHeroData();
            Singleton<OfflineBonusManager>.Instance.InitNewHeroData();
            Singleton<GuildDataManager>.Instance.InitNewHeroData();

            Singleton<WorldBossManager>.Instance.InitNewHeroData();
            Singleton<EDTotalRankManager>.Instance.ResetRankData();
            Singleton<GameCountManager>.Instance.InitNewHeroData();
            Singleton<IxdeZo.Lua.LuaDataManager>.Instance.ResetLuaData();
            Singleton<ChatRoomDataManager>.Instance.InitNewHeroData();
        }

        /// <summary>
        /// Defaults are created, then written by each manager's save, then the cached values are
        /// flushed at once instead of waiting for the timer; that flush is skipped while
        /// GameManager.BlockGame is set.
        /// </summary>
        public void OnNewDataCreated()
        {
            InitAllDataForNewHero();
            SaveAllData();

            MonoSingleton<LocalCacheDataManager>.Instance.SaveImmediately();
        }

        /// <summary>
        /// Chooses the equipment and refine tables for the given hero type.
        /// </summary>
        public void SetHeroBasedData(HeroType type)
        {
            Singleton<EquipManager>.Instance.SetTableToUseBasedOnCurHero(type);
            Singleton<EquipRefineManager>.Instance.SetRefineTableToUseBasedOnCurHero(type);
        }
    }
}

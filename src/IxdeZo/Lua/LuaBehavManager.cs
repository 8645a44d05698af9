/*
 * Hosts one shared XLua environment and connects it to the game. LuaBehavManager creates the
 * environment with a loader that reads scripts from the "lua" asset bundle, starts Main, ticks the
 * environment each frame and calls its ReloadAll hook. LuaDataManager and UILuaBehavior fetch Lua
 * functions from the environment's globals by path and cache them as delegates, so they need
 * OnInit to have run and the scripts to be loaded. The remaining types provide extension methods,
 * type lists for code generation, and a MonoBehaviour that forwards Unity callbacks to actions
 * assigned from Lua.
 */
using UnityEngine;
using System.Collections;
using XLua;
using System;
using System.Collections.Generic;
using IxdeZo.AB;
using IxdeZo.Data;
using IxdeZo.Misc;
using LitJson;
using FensaVel.UI;
using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Lua
{
	public class LuaBehavManager : MonoSingleton<LuaBehavManager>
	{
		/// <summary>
		/// Created in OnInit; every Lua-facing class in this file reaches Lua through this
		/// instance.
		/// </summary>
		public LuaEnv SharedLuaEnv;

		/// <summary>
		/// The loader is added before any require runs, so every script name is looked up in the
		/// "lua" asset bundle first.
		/// </summary>
		protected override void OnInit ()
		{
			base.OnInit ();

			//供启动使用
			SharedLuaEnv = new LuaEnv();
			SharedLuaEnv.AddLoader(ResourceLoader);
		}

		public void RunLua()
		{
			// Loads Main through the registered loader; "chunk" only names the chunk in Lua error
			// messages.
			SharedLuaEnv.DoString(@"require 'Main'", "chunk", null);
		}

		public void ReloadLuaScripts()
		{
			// UI Lua delegates are cleared before ReloadAll runs, so windows do not keep calling
			// functions bound before the reload. UILuaBehavior.ClearLuaDelegate resets its flag,
			// so a cleared window binds again on its next OnWindowOpen.
			MMUIManager.Instance.ClearAllLuaDelegate();
			Action lCallBack = SharedLuaEnv.Global.Get<Action>("ReloadAll");
			
			// A missing ReloadAll global yields null and the call is skipped, but the success
			// message is still logged.
			if(lCallBack != null)
            {
				//这里默认单例是Mono的帮其重置
				lCallBack.Invoke();
			}
			Debug.Log("reload lua scripts success");
		}

		void Update()
		{
			if (SharedLuaEnv != null)
			{
				// Lets XLua do its per-frame housekeeping while the environment exists.
				SharedLuaEnv.Tick();
			}
		}

		void OnDestroy()
		{
			SharedLuaEnv.Dispose();
		}

		/// <summary>
		/// XLua calls this on each require with the module name. Returning null when the bundle has
		/// no such TextAsset lets XLua fall back to its other loaders.
		/// </summary>
		private byte[] ResourceLoader(ref string fileName)
        {
			//使用AB更新方式
			TextAsset ta = AssetBundleManager.Instance.GetAssetBundle("lua").LoadAsset<TextAsset>(fileName);
			return ta != null ? ta.bytes : null;
		}
	}
}

/// <summary>
/// 定义lua虚拟机和c#交互所需用到的扩展拓展方法
/// </summary>
namespace IxdeZo.Lua
{
	/// <summary>
	/// Gen Code时去掉
	/// U3D用到的Extensions
	/// </summary>
	[LuaCallCSharp]
	public static class LuaCallExtension
	{
		/// <summary>
		/// Returns null both for a missing key and for a key stored with a null value, so callers
		/// cannot tell the two cases apart.
		/// </summary>
		public static System.Object TryGetValue(this Hashtable hash, object key)
		{
			if(hash.ContainsKey(key))
			{
				return hash[key];
			}
			return null;
		}

		/// <summary>
		/// 扩展方法配合lua时要注意使用方法，只有当参数为定义此方法的类型时，才能用:号调用扩展方法，在lua中返回值需赋值给另外的object
		/// </summary>
		/// <param name="obsInt"></param>
		/// <returns></returns>
		public static int ToInt(this ObscuredTypes.ObscuredInt obsInt)
		{
			return (int)obsInt;
		}

		/// <summary>
		/// 扩展方法配合lua时要注意使用方法，只有当参数为定义此方法的类型时，才能用:号调用扩展方法，在lua中返回值需赋值给另外的object
		/// </summary>
		/// <param name="obsInt"></param>
		/// <returns></returns>
		public static ObscuredTypes.ObscuredInt ToNewObscuredInt(this ObscuredTypes.ObscuredInt obsInt, int newInt)
        {
			// The receiver is ignored; the result is a new ObscuredInt built from newInt through
			// its implicit conversion.
			ObscuredTypes.ObscuredInt result = newInt;
			return result;
        }

		/// <summary>
		/// Each getter indexes the JsonData by key and converts the value; GetBoolean uses
		/// LitJson's explicit bool conversion.
		/// </summary>
		public static string GetString(this JsonData data, string key)
        {
            return data[key].ToString();
        }

        public static float GetFloat(this JsonData data, string key) 
        {
            return data[key].ToFloat();
        }

        public static int GetInt(this JsonData data, string key)
        {
            return data[key].ToInt();
        }

        public static bool GetBoolean(this JsonData data, string key)
        {
            return (bool)data[key];
        }
	}
}

namespace IxdeZo.Lua
{
	/// <summary>
	/// U3D和lua交互时的数据缓存、序列化、反序列化相关的操作
	/// 在这个类中新添加了load和save，用于json文件序列化保存以及从lua数据读取
	/// </summary>
	public class LuaDataManager : Singleton<LuaDataManager>
    {
		/// <summary>
		/// Marked CSharpCallLua so XLua can convert Lua functions into these delegate types.
		/// </summary>
		[CSharpCallLua]
		public delegate void DataVoidDelegate();

		[CSharpCallLua]
		public delegate void DataStringDelegate(string jsonData);

		//初始化新角色的数据
		[SingletonData("NewHeroData")]
		public void InitLuaDataForNewHero()
        {
            // Every method below follows the same pattern: look up the LuaData function once and
            // cache the delegate. A null lookup is not cached, so it is retried on the next call.
            // Nothing in this class clears a cached delegate, so one bound before a script reload
            // keeps calling the function found at that time.
            if (_initLuaData == null)
            {
				_initLuaData = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<DataVoidDelegate>("LuaData.Init");
            }
            if (_initLuaData != null)
            {
				_initLuaData();
            }
        }

		public void SaveLuaData()
		{
			if (_saveLuaData == null)
            {
				_saveLuaData = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<DataVoidDelegate>("LuaData.Save");
			}
			if(_saveLuaData!= null)
            {
				_saveLuaData();
            }
		}

		public void LoadLuaData()
		{
			if (_loadLuaData == null)
			{
				_loadLuaData = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<DataVoidDelegate>("LuaData.Load");
			}
			if (_loadLuaData != null)
			{
				_loadLuaData();
			}
		}

		/// <summary>
		/// Passes the JSON string through unchanged; this class does not parse it.
		/// </summary>
		public void LoadLuaDataFromServer(string jsonData)
        {
			if (_loadLuaDataFromServer == null)
			{
				_loadLuaDataFromServer = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath <DataStringDelegate> ("LuaData.LoadFromServer");
			}
			if (_loadLuaDataFromServer != null)
			{
				_loadLuaDataFromServer(jsonData);
			}
		}

		public void RefreshLuaData()
		{
			if (_refreshLuaData == null)
			{
				_refreshLuaData = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<DataVoidDelegate>("LuaData.Refresh");
			}
			if (_refreshLuaData != null)
			{
				_refreshLuaData();
			}
		}

		public void ResetLuaData()
		{
			if (_resetLuaData == null)
			{
				_resetLuaData = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<DataVoidDelegate>("LuaData.Reset");
			}
			if (_resetLuaData != null)
			{
				_resetLuaData();
			}
		}

		private DataVoidDelegate _initLuaData;
		private DataVoidDelegate _saveLuaData;
		private DataVoidDelegate _loadLuaData;
		private DataVoidDelegate _refreshLuaData;
		private DataVoidDelegate _resetLuaData;
		private DataStringDelegate _loadLuaDataFromServer;
	}
}

namespace IxdeZo.Lua
{
	/// <summary>
	/// Type lists that XLua reads when it generates wrapper code. LuaCallCSharp types get wrappers
	/// for calls made from Lua, and CSharpCallLua types become targets that Lua functions can be
	/// converted to.
	/// </summary>
	public static class LuaGenConfig
    {
		/// <summary>
		/// 用在自动生成代码的
		/// </summary>
		[LuaCallCSharp]
		public static List<Type> CustomLuaCallCS = new List<Type>()
		{
			typeof(Component),
			typeof(GameObject),
			typeof(UIWidget),
			typeof(UIButton),
			typeof(UITexture),
			typeof(UIEventListener),
			typeof(UIPanel),
			typeof(UILabel),
			typeof(UISprite),
			typeof(UIScrollView),
			typeof(SpringPanel),
			typeof(TweenPosition), 
			typeof(TweenScale),
			typeof(Hashtable),
			typeof(ObscuredTypes.ObscuredInt),
		};

		[CSharpCallLua]
		public static List<Type> CustomCSCallLua = new List<Type>()
		{
			typeof(Predicate<ChestTaskInfo>),
			typeof(Action)
		};
	}
}

namespace IxdeZo.Lua
{
	/// <summary>
	/// 里面具有unity的mono生命周期方法，供lua刷新机制和lua生命周期使用
	/// </summary>
	[LuaCallCSharp]
	public class LuaWithMono : MonoBehaviour
    {
		/// <summary>
		/// Assigned from Lua; each one runs only while it is set, so setting it to null stops the
		/// forwarding.
		/// </summary>
		public Action LuaOnUpdate;
		public Action LuaOnDestroy;

		void Update()
        {
			if(LuaOnUpdate!=null)
            {
				LuaOnUpdate();
            }
        }

		void OnDestroy()
        {
			if(LuaOnDestroy != null)
            {
				LuaOnDestroy();
            }
        }
	}
}

/// <summary>
///  继承自UIBase，公用的MMUIManager.OpenWindow会找到此Component
///  看MMUIManager.InitWindow方法，因为所有Prefab上都做过这个处理
/// </summary>
namespace IxdeZo.Lua
{
	[LuaCallCSharp]
	public class UILuaBehavior : MMUIBaseWindow
    {
		/// <summary>
		/// Names the global Lua table whose OnInit, OnOpen, OnClose, OnUpdate and OnDestroy
		/// functions drive this window. Any missing function leaves its delegate null, and that
		/// callback is skipped.
		/// </summary>
		public string UIKeyName;

		[CSharpCallLua]
		public delegate void UIOpenDelegate(Hashtable hash, MMUIWindowInfo windowInfoData);

		[CSharpCallLua]
		public delegate void UIVoidDelegate();

		UIVoidDelegate onInit;
		UIVoidDelegate onClose;
		UIVoidDelegate onDestroy;
		UIVoidDelegate onUpdate;
		UIOpenDelegate onOpen;

		/// <summary>
		/// Tells OnWindowOpen whether the delegates are bound; ClearLuaDelegate resets it to false.
		/// </summary>
		private bool geneDelegate = false;

		public override void LoadContent()
		{
			base.LoadContent();
		}

		///Init在其Component的awack方法执行，可以把某些操作放在这个方法里执行，例如关闭UI，如果在awake调用前就先设置关闭来激活Component，则不会调用到awake
		///在MMUIManager.InitWindow中awake的执行是较早的，可以在re关闭UI进行一些初始操作
		public override void OnInitialize()
		{
			// Binds the delegates and calls onInit every time. OnWindowOpen repeats this only when
			// ClearLuaDelegate has run in between, so onInit can run again after a clear.
			base.OnInitialize();
			GenerateDelegate();
			if (onInit != null)
				onInit();
			
		}

		/// <summary>
		/// 打开界面
		/// </summary>
		/// <param name="hash"></param>
		/// <param name="windowInfoData"></param>
		public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen(hash, windowInfoData);

			if (!geneDelegate)
			{
				GenerateDelegate();
				if (onInit != null)
					onInit();
			}

			// onOpen receives the same hashtable and window info that the base class received.
			if (onOpen!= null)
				onOpen(hash, windowInfoData);
		}

		public override void OnWindowClose(Hashtable hash)
		{
			base.OnWindowClose(hash);
			if (onClose != null)
				onClose();
		}

		public void ClearLuaDelegate()
        {
			onInit = null;
			onClose = null;
			onDestroy = null;
			onUpdate = null;
			onOpen = null;
			geneDelegate = false;
		}

		/// <summary>
		/// Each lookup reads the globals of the shared environment; for example, UIKeyName "BagUI"
		/// resolves BagUI.OnOpen.
		/// </summary>
		public void GenerateDelegate()
        {
			onInit = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<UIVoidDelegate>(UIKeyName + ".OnInit");
			onClose = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<UIVoidDelegate>(UIKeyName + ".OnClose");
			onDestroy = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<UIVoidDelegate>(UIKeyName + ".OnDestroy");
			onUpdate = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<UIVoidDelegate>(UIKeyName + ".OnUpdate");
			onOpen = MonoSingleton<LuaBehavManager>.Instance.SharedLuaEnv.Global.GetInPath<UIOpenDelegate>(UIKeyName + ".OnOpen");
			geneDelegate = true;
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			if (onDestroy != null)
				onDestroy();
		}


		/// <summary>
		/// Update
		/// </summary>
		void Update()
		{
			// Runs each frame while the component is enabled and onUpdate is bound, regardless of
			// open and close calls.
			if (onUpdate != null)
				onUpdate();
		}

	}


}

/*
 * Drives the game lifecycle as a MonoSingleton: startup, asset update, login, hero selection, main
 * scene loading, reload and logout. Init runs setup and, unless IsReload is set, starts the asset
 * bundle update. AssetBundleUpdateComplete then runs Lua, initializes data, enables cheat
 * detection, opens login and starts the SDK login after the splash. StartLoadMainScene passes
 * OnLoadProgress to StageShell, and the stage starts once progress reaches 1. The static flags are
 * shared state that gate saving, logout and the asset check.
 */
using System;
using System.Collections.Generic;
using IxdeZo.AB;
using IxdeZo.AntiCheat;
using IxdeZo.Data;
using IxdeZo.Lua;
using IxdeZo.Utils;
using IxdeZo.Stage;
using FensaVel.Guider;
using FensaVel.Helper;
using FensaVel.UI;
using UI.UIScripts;
using UnityEngine;
using LitJson;
using System.Collections;

namespace IxdeZo
{
    public class GameManager : MonoSingleton<GameManager>
    {
        private bool IsInFocus = false;
        /// <summary>
        /// Set by ReloadGame; once it is true, Init no longer starts the asset bundle update.
        /// </summary>
        public static bool IsReload = false;
        /// <summary>
        /// True from StartLoadMainScene until ReloadGame; while it is false, quit and pause skip
        /// saving, and logout only reopens the login window.
        /// </summary>
        public static bool IsGameStart = false;
        /// <summary>
        /// Cleared when the main stage starts in OnLoadProgress.
        /// </summary>
        public static bool BlockGame = false;
        Action onLoadComplete;
        /// <summary>
        /// Sent as versionCode in the logout request.
        /// </summary>
        public static int LocalVersionCode = 35;
        public static string LocalVersionName = "Ver1.1";

        public void Init()
        {
            TWLogManager.LogProgress(TWLogProgress.游戏开始);
            MonoSingleton<VoiceChatManager>.Instance.Init();
            TimeDebugHelper.Insert("LoadGame", "Begin");
            Debug.logger.logEnabled = false;
            Application.targetFrameRate = 30;
            Localization.language = "Chinese";
            IxviVexBrige.OnLoadFinish(TimeDebugHelper.GetTime("LoadGame", "Begin", "End"));


            if (!GameManager.IsReload)
            {
                CheckAssetBundle();
            }
        }

        void OnApplicationQuit()
        {
            // Flushes local data, the cache and queued server events, but only after a game has
            // started.
            if (IsGameStart)
            {
                Singleton<LocalDataManager>.Instance.SaveAllData();
                MonoSingleton<LocalCacheDataManager>.Instance.SaveImmediately();
                MonoSingleton<ServerManager>.Instance.SendCachedEventToServer();
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Going to the background saves the same way quit does and also calls SendSwitch.
            // Coming back checks the connection if a game is running, otherwise leaves reconnect
            // mode, and repeats the SDK login when BrateZoSDKBrige.InLogin is set.
            if (pauseStatus)
            {
                if (IsGameStart)
                {
                    Singleton<LocalDataManager>.Instance.SaveAllData();
                    MonoSingleton<LocalCacheDataManager>.Instance.SaveImmediately();
                    MonoSingleton<ServerManager>.Instance.SendCachedEventToServer();
                    MonoSingleton<ServerManager>.Instance.SendSwitch();
                    Debug.LogError("Save data when pause");
                }
            }
            else
            {
                if (IsGameStart)
                    MonoSingleton<ServerManager>.Instance.CheckReconnect();
                else
                    MonoSingleton<ServerManager>.Instance.OutReconnect();

                if (BrateZoSDKBrige.InLogin)
                {
                    BrateZoSDKBrige.Login();
                }
            }
        }

        public void StartGame()
        {
            this.IsInFocus = true;
            AlphaMaskTransition.Create().SimpleFadeInOut(0.15F);

            // The delay matches the 0.15 passed to the fade. A non-empty hero list leads to hero
            // selection, and an empty one leads to hero creation.
            TimeHelper.StartDelayAction(() =>
            {
                if (User.Me.HeroBaseList.Count > 0)
                    Singleton<MMUIManager>.Instance.OpenWindow("SelectHeroWindow");
                else
                    Singleton<MMUIManager>.Instance.OpenWindow("CreateHeroWindow");
            },0.15f);

        }

        public void StartLoadMainScene(System.Action onComplete)
        {
            GameManager.IsGameStart = true;
            TWLogManager.LogProgress(TWLogProgress.资源载入开始);
            Singleton<LocalDataManager>.Instance.Refresh();

            // The delayed action in OnLoadProgress reads onLoadComplete when it runs, not when it
            // is created, so the callback stored after this call is still seen.
            IxdeZo.Utils.Singleton<StageShell>.Instance.Initialize(OnLoadProgress);

            onLoadComplete = onComplete;
        }

        public void ReloadGame()
        {
            AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
            // Clears the server session fields and local data, then returns to the login window;
            // IsReload stops a later Init from rechecking asset bundles.
            GameManager.IsReload = true;
            GameManager.IsGameStart = false;
            ServerManager.Instance.CachedRequest = null;
            ServerManager.Instance.PassKey = null;
            ServerManager.Instance.PassStamp = null;
            Singleton<LocalDataManager>.Instance.ResetData();
            Singleton<MMUIManager>.Instance.OpenWindow("LoginWindow");
            Singleton<MMUIManager>.Instance.CloseWindow("MenuFixWindow");
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_328"));
            MMUIManager.UIRoot.GetComponent<UIPanel>().Refresh();
            if (Singleton<GuiderManager>.Instance.GuiderPanel != null)
            {
                MMUIHelper.DestroyAllChildren(Singleton<GuiderManager>.Instance.GuiderPanel);
            }

            IxdeZo.Utils.Singleton<StageShell>.Instance.ResetGame();
        }

        public void SendLogoutRequest()
        {
            // Before a game has started no request is sent, and the login window is opened
            // directly.
            if (!GameManager.IsGameStart)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("LoginWindow");
                return;
            }
            JsonData json = new JsonData();
            json["myUUID"] = User.Me.CurHero.HeroUUID;
            json["versionCode"] = GameManager.LocalVersionCode;
            json["sdkUserName"] = MMSDKBrige.SDKUserName;
            MonoSingleton<ServerManager>.Instance.Send("newLogout", json, "logout");
        }

        public void OnLoadProgress(float progress)
        {
            Singleton<LoadProgressEvent>.Instance.InvokeLoadProgressChange(progress, "Main");

            // Only an exact value of 1 finishes loading. After 0.2 seconds the stage starts,
            // BlockGame is cleared, "StartGame" is cast on the "AntiCheat" type, the loading popup
            // closes, unused assets are unloaded and the stored callback runs if there is one.
            if (progress == 1)
            {
                AlphaMaskTransition.Create().SimpleFadeInOut(0.2f);
                TimeHelper.StartDelayAction(() =>
                {
                    IxdeZo.Utils.Singleton<StageShell>.Instance.Start();
                    
                    BlockGame = false;
                    Singleton<MessageManager>.Instance.CastEvent("AntiCheat", "StartGame");
                    Singleton<MMUIManager>.Instance.CloseWindow("LoadingPopup");
                    Resources.UnloadUnusedAssets();
                    if (onLoadComplete != null)
                        onLoadComplete();
                }, 0.2f);
            }
        }

        public void CheckAssetBundle()
        {
            Singleton<AssetBundleManager>.Instance.UpdateAssetBundle();
        }

        public void AssetBundleUpdateComplete()
        {
            TWLogManager.LogProgress(TWLogProgress.资源更新);
            MonoSingleton<LuaBehavManager>.Instance.RunLua();
            InitGame();
            MonoSingleton<AntiCheatManager>.Instance.EnableCheatDetection();
            Singleton<MMUIManager>.Instance.OpenWindow("LoginWindow");
            TimeDebugHelper.Insert("LoadGame", "End");
            StartCoroutine(WaitToLogin());
        }

        IEnumerator WaitToLogin()
        {
            // Checks once per frame until the splash has ended, then waits half a second more
            // before the SDK login.
            while (!SplashSceneManager.SplashEnd)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.5f);

            MonoSingleton<MMSDKBrige>.Instance.SDKLogin();
            TWLogManager.LogProgress(TWLogProgress.SDK载入开始);
        }

        private void InitGame()
        {
            // Data attributes, data and event listeners are initialized in that order, before the
            // data logic is connected.
            Singleton<LocalDataManager>.Instance.InitDataAttri();
            Singleton<LocalDataManager>.Instance.InitData();
            Singleton<LocalDataManager>.Instance.InitEventListener();
            this.InitDataLogic();

            StartPreBGM();
            MonoSingleton<LocalCacheDataManager>.Instance.EnableCacheSaving();
        }

        private void StartPreBGM()
        {
            MonoSingleton<BGMManager>.Instance.StartPreBGM();
        }

        private void InitDataLogic()
        {
            // DataLogicManager.Instance is passed for both parameters.
            RoleDataManager.Instance.InitRoleDataLogic(DataLogicManager.Instance, DataLogicManager.Instance);
        }

        public void TryResendCachedOrder()
        {
            // An order saved under the current hero's UUID plus "_CachedOrder" is deserialized
            // into ServerManager.CacheOrder and resent if it is non-null; the stored entry is left
            // in place here.
            if (PlayerPrefs.HasKey(User.Me.CurHero.HeroUUID + "_CachedOrder"))
            {
                string str = PlayerPrefs.GetString(User.Me.CurHero.HeroUUID + "_CachedOrder");
                ServerManager.Instance.CacheOrder = JsonHelper.Deserialize<CachedOrder>(str);
                if (ServerManager.Instance.CacheOrder != null)
                {
                    ServerManager.Instance.CacheOrder.Send();
                }
            }
        }
    }
}

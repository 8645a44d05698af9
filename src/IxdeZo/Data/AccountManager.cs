/*
 * Builds the JSON requests for login, hero creation, hero selection, renaming and queue-status
 * checks, sends them through ServerManager, and turns the server's replies into local state and UI
 * changes. InitEventListener hooks OnServerMessage into ServerManager's message event, and
 * OnServerMessage routes each reply to a private handler by its event name. The create, select and
 * refresh handlers write into User.Me and the data managers, then raise ServerDataEvent followed
 * by ResetEvent so other systems can rebuild from the same reply. Login has to succeed first:
 * CreateHero reads the UserId and hero list that HandleLogin stores, and AskForChangeName reads
 * the currently selected hero.
 */
using System;
using IxdeZo.Utils;
using IxdeZo.UI;
using IxdeZo.AntiCheat;
using FensaVel.UI;
using FensaVel.Guider;
using LitJson;
using UnityEngine;
using quicksdk;
using XLua;

namespace IxdeZo.Data
{
	/// <summary>
	/// Single shared hub for account traffic. Hotfix and LuaCallCSharp are XLua attributes, so this
	/// class can be patched from Lua and called by Lua scripts.
	/// </summary>
	[Hotfix]
    [LuaCallCSharp]
    public class AccountManager : Singleton<AccountManager>
    {
        /// <summary>
        /// Receives the full reply of a successful createHero, selectHero or refresh, so
        /// subscribers can read whatever fields they need.
        /// </summary>
        public delegate void ServerDataEventHandler(JsonData data);

        /// <summary>
        /// Same payload as ServerDataEventHandler, but it is raised second, after the main data has
        /// been applied.
        /// </summary>
        public delegate void ResetEventHandler(JsonData data);

        /// <summary>
        /// Raised before ResetEvent in every handler that raises both, and outside any try block,
        /// so an exception in a subscriber propagates to the caller of the handler.
        /// </summary>
        public event ServerDataEventHandler ServerDataEvent;

        /// <summary>
        /// In HandleSelectHero and HandleRefresh this is raised inside a try block: if a subscriber
        /// throws, the cache save and the daily refresh confirmation that follow it are skipped,
        /// and the exception text is reported instead.
        /// </summary>
        public event ResetEventHandler ResetEvent;

        /// <summary>
        /// Unity's device identifier, read fresh on each access; it is sent with both login and
        /// selectHero.
        /// </summary>
        public string DeviceId
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        /// <summary>
        /// An event with no subscribers is null, so the check avoids a NullReferenceException when
        /// nobody listens.
        /// </summary>
        public void OnServerDataEvent(JsonData data)
        {
            if (ServerDataEvent != null)
                ServerDataEvent(data);
        }

        public void OnResetEvent(JsonData data)
        {
            if (ResetEvent != null)
                ResetEvent(data);
        }

        /// <summary>
        /// Must run before any reply arrives, or OnServerMessage never sees it. Each extra call
        /// adds another subscription, which makes every reply get handled once more.
        /// </summary>
        [SingletonData("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
        }

        /// <summary>
        /// Sends the account credentials together with client and device details. OnServerMessage
        /// routes an incoming "login" event to HandleLogin.
        /// </summary>
        public void Login(string userName)
        {
            var data = new JsonData();
            data["userName"] = userName;
            data["versionCode"] = GameManager.LocalVersionCode;
            data["deviceId"] = DeviceId;
            data["loginType"] = MMSDKBrige.LoginType.ToString();
            data["androidSign"] = SDKBridge.GetSign();
            data["mac"] = SDKBridge.GetDeviceMAC();
            data["districtId"] = DistrictManager.CurDistrict.DisId; // 区服ID传参数
            ServerManager.Instance.Send("login", data, "login");
        }

        public void CreateHero(HeroType type, string userHeroName)
        {
            var data = new JsonData();
            data["userId"] = User.Me.UserId;
            data["heroType"] = type.ToString();
            // The new hero id is one past the local hero count. For example, two heroes loaded by
            // HandleLogin give id 3, so the id depends on that list being current.
            data["userHeroId"] = User.Me.HeroBaseList.Count + 1;
            data["userHeroName"] = userHeroName;
            data["versionCode"] = GameManager.LocalVersionCode;
            data["stamp"] = "empty"; // 数据签名缺这个参数传进来就报错
            data["districtId"] = DistrictManager.CurDistrict.DisId; // 区服ID传参数
			ServerManager.Instance.Send("createHero", data, "createHero");
        }

        public void SelectHero(HeroBaseData hero)
        {
            // Runs before IsConstant and Tick are read below, so both of those values reflect this
            // check for the chosen hero.
            LocalCacheDataManager.Instance.CheckTickConstant(hero.HeroUUID);
            var data = new JsonData();
            data["HeroUUID"] = hero.HeroUUID;
            // Full data is requested unless the local data for this hero passes validation and the
            // cache is also constant. Only when both are true is false sent.
            data["NeedAllData"] = (!ServerDataManager.Instance.ValidateLocalData(hero.HeroUUID) ||
                                   !LocalCacheDataManager.Instance.IsConstant);
            data["versionCode"] = GameManager.LocalVersionCode;
            data["deviceId"] = DeviceId;
            data["tick"] = LocalCacheDataManager.Instance.Tick;
            data["stamp"] = "empty"; // 数据签名缺这个参数传进来就报错
            data["districtId"] = DistrictManager.CurDistrict.DisId; // 区服ID传参数
            ServerManager.Instance.Send("selectHero", data, "selectHero");
        }
        
        /// <summary>
        /// Reads CurHero, so a hero must already be selected. No diamonds are deducted here;
        /// HandleChangeName does that only after the server reports success.
        /// </summary>
        public void AskForChangeName(string newName)
        {
            var data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["NewName"] = newName;
            ServerManager.Instance.Send("changeName", data, "changeName");
        }

        /// <summary>
        /// Clears the hidden flag first so that HandleUpdateWaitingStatus may open the waiting
        /// popup again when the reply says waiting is still needed.
        /// </summary>
        public void CheckWaitingStatus(bool isCreate)
        {
            WaitingPopupUI.IsHiding = false;
            var data = new JsonData();
            data["IsCreate"] = isCreate;
            ServerManager.Instance.Send("getWaitingStatus", data, "getWaitingStatus");
        }
        
        /// <summary>
        /// Uses independent checks rather than else-if; the names are distinct, so each reply
        /// reaches at most one handler. Event names not listed here are ignored.
        /// </summary>
        public void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "login")
            {
                HandleLogin(data);
            }
            
            if (eventName == "createHero")
            {
                HandleCreateHero(data);
            }

            if (eventName == "selectHero")
            {
                HandleSelectHero(data);
            }

            if (eventName == "refresh")
            {
                HandleRefresh(data);
            }

            if (eventName == "logout")
            {
                HandleLogout(data);
            }

            if (eventName == "changeName")
            {
                HandleChangeName(data);
            }

            if (eventName == "getWaitingStatus")
            {
                HandleUpdateWaitingStatus(data);
            }

            if (eventName == "needRefreshSignUp")
            {
                // This reply goes through Json.ParseDataWithErrorChecking instead of a local
                // handler, with ServerDataManager's cross-day handler as the callback.
                Json.ParseDataWithErrorChecking(data,Singleton<ServerDataManager>.Instance.HandleOnCrossDay);
            }
        }
        
        /// <summary>
        /// The explicit LitJson bool cast throws InvalidCastException if isSuccess is missing a
        /// boolean value.
        /// </summary>
        private void HandleLogin(JsonData data)
        {
            var isSuccess = (bool)data["isSuccess"];
            if (isSuccess)
            {
                TWLogManager.LogProgress(TWLogProgress.注册账号);
                var heroInfo = data["userHeroInfo"];
                // Replaces the whole local hero list through a JSON round trip, so heroes the
                // reply does not include are dropped.
                User.Me.HeroBaseList = JsonHelper.JsonToClasses<HeroBaseData>(heroInfo.ToJson());
                // UserId is stored before StartGame and before the analytics calls below, which
                // both read it.
                User.Me.UserId = data["userId"].ToString();
                var isRegister = (bool)data["isRegister"];
                GameManager.Instance.StartGame();
                // Both branches make the same SetAccount call; they differ only in whether the
                // register or the login statistic is reported.
                if (isRegister)
                {
                    DataAnalysisManager.SharedInstance.SetAccount(User.Me.UserId, MMSDKBrige.SDKUserName, 1, "default");
                     //激活账户上报
                    SDKBridge.MiStatistics_Register(User.Me.UserId);
                }
                else
                {
                    DataAnalysisManager.SharedInstance.SetAccount(User.Me.UserId, MMSDKBrige.SDKUserName, 1, "default");
                    SDKBridge.MiStatistics_Login(User.Me.UserId, "1");
                }

                YueWenSDKBrige.SetServer(DistrictManager.CurDistrict.DisId.ToString(), MMSDKBrige.SDKUserName);
            }
            else
            {
                Debug.Log("loginFail");
                // Failure codes: 0 opens a popup whose confirm action opens the url from this
                // reply, and that url is read only when the user confirms. Codes -1 and 1 show
                // localized text, and 999 shows the server's errorInfo; in those three cases
                // confirming quits the application. Any other code only writes the log line above.
                var errorCode = (int)data["errorCode"];
                if (errorCode == 0)
                {
                    System.Action actionUpDate = () => 
                    {
                        string url = data["url"].ToString();
                        Application.OpenURL(url);
                    };
                    MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_387"),
                    "action_confirm", actionUpDate));
                }
                else if(errorCode == -1)
                {
                    System.Action actionvalidatFailed = () =>
                    {
                        Application.Quit();
                    };
					MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_388"),
                    "action_confirm", actionvalidatFailed));
                }
                else if(errorCode == 1)
                {
                    System.Action actionCheatAttempt = () =>
                    {
                        Application.Quit();
                    };
                    MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_389"),
                    "action_confirm", actionCheatAttempt));
				}
                else if (errorCode == 999)
                {
                    System.Action actionUserLocked = () =>
                    {
                        Application.Quit();
                    };

                    var errorInfo = data["errorInfo"].ToString();
                    MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", errorInfo,
                    "action_confirm", actionUserLocked));
                }
            }
        }
        
        /// <summary>
        /// On success this registers the new hero locally, applies the reply data, starts loading
        /// the main scene, and reports the role to each SDK bridge.
        /// </summary>
        private void HandleCreateHero(JsonData data)
        {
            var isSuccess = (bool)data["isSuccess"];
            if (isSuccess)
            {
                TWLogManager.LogProgress(TWLogProgress.创建角色);
                MMUIManager.Instance.OpenWindow("LoadingPopup");
                // Enum.Parse throws ArgumentException if the server sends a HeroType name the enum
                // lacks.
                var heroType = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
                var userHeroName = data["UserHeroName"].ToString();
                var userHeroUUID = data["HeroUUID"].ToString();
                // The hero is created locally before HandleOnUserCreateHero and both events run,
                // so those listeners already see it as present.
                User.Me.CreateNewHero(heroType, userHeroName, userHeroUUID);
                ServerManager.Instance.RefreshTime(data["curTime"].ToString());
                ServerDataManager.Instance.HandleOnUserCreateHero(data);
                OnServerDataEvent(data);
                OnResetEvent(data);
                // 记录账号统计
                Singleton<GameCountManager>.Instance.SetAccountEnable();
				
				// The QuickSDK role call is made only when that SDK is the active Android SDK
				// type.
				if(MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.QuickSDK)
				{
					QuickSDK.getInstance().createRole(MonoSingleton<MMSDKBrige>.Instance.GameRoleInfo);
				}
				
				// Only the window changes run inside this callback. The logging and SDK calls
				// below run right after StartLoadMainScene is called, not inside its callback.
				GameManager.Instance.StartLoadMainScene(() =>
		        {
		            TWLogManager.LogProgress(TWLogProgress.进入游戏);
					MMUIManager.Instance.CloseWindow("CreateHeroWindow");
					MMUIManager.Instance.OpenWindow("MenuFixWindow");
				});
				
				// 应用内登录，登出&角色日志
				IxviVexDataLog.LogRoles();
                // The createHero path passes (1, 1) here; HandleSelectHero passes (1, 0).
                IxviVexDataLog.LogLoginOff(1, 1);

				// 创建角色日志
				IxviVexBrige.OnSelectRole(userHeroName);

                // 联友创建角色
                LinYouSDKBrige.CreateRole(userHeroName);
                // A newly created hero is reported with level "1", whereas HandleSelectHero
                // reports the hero's current level.
                LinYouSDKBrige.SelectRole(userHeroUUID, userHeroName, "1", DistrictManager.CurDistrict.DisId.ToString(), DistrictManager.CurDistrict.DisName);

                // 创建角色
                YueWenSDKBrige.SetRoleName(DistrictManager.CurDistrict.DisId.ToString(), userHeroName, MMSDKBrige.SDKUserName);

                // 创建角色
                SanxiangSDK.SetRole(userHeroUUID, userHeroName, DistrictManager.CurDistrict.DisId.ToString(), 1, 1, data["curTime"].ToString(), data["curTime"].ToString());

                // 创建角色
                EwanBrige.CreateRole(userHeroUUID, userHeroName, DistrictManager.CurDistrict.DisId.ToString(), DistrictManager.CurDistrict.DisName);

                // 创建角色
                BrateZoSDKBrige.SetRole(userHeroUUID, userHeroName);
                BrateZoSDKBrige.OnCreateRole(userHeroName);
            }
            else
            {
                Debug.Log("Fail to create new hero");
                // The server's error text is shown as is, and no local state is changed.
                MessageHelper.ShowShortMessage(data["error"].ToString());
            }
        }

        /// <summary>
        /// Takes the same order as hero creation: sync time, mark the hero selected, load the data,
        /// raise the events, then load the scene. It also sets up the offline bonus and the SDK
        /// role reports.
        /// </summary>
        private void HandleSelectHero(JsonData data)
        {
            var isSuccess = (bool)data["isSuccess"];
            if (isSuccess)
            {
                // 服务器时间校验
                ServerManager.Instance.RefreshTime(data["curTime"].ToString());

                // Throws ArgumentException on an unknown HeroType name, before any local state is
                // changed.
                var heroType = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
                var userHeroName = data["UserHeroName"].ToString();
                var userHeroUUID = data["HeroUUID"].ToString();
                User.Me.SelectHero(heroType, userHeroName, userHeroUUID);
                // When the reply does not require full data, the local copy is loaded instead of
                // applying server data. This matches the NeedAllData flag sent in SelectHero.
                var needAllData = (bool)data["NeedAllData"];
                if (!needAllData)
                {
                    LocalDataManager.Instance.LoadAllData();
                }
                else
                {
                    ServerDataManager.Instance.HandleOnUserSelectHero(data);
                }

                // 记录上次退出游戏的时间，用于计算离线奖励
                OfflineBonusManager.Instance.LastQuitTime = TimeHelper.TimeStampToDateTime(data["lastTime"].ToString());

                // Raised outside the try block below, so an exception here stops the rest of the
                // selection handling.
                OnServerDataEvent(data);
                // A failure in the reset listeners, the immediate save, or the daily refresh
                // confirmation is caught and reported with the exception text, and selection then
                // continues to the scene load.
                try
                {
                    OnResetEvent(data);
                    LocalCacheDataManager.Instance.SaveImmediately();
                    DailyDataManager.Instance.ConfirmRefresh();
                }
                        catch (Exception ex)
        {
            AntiCheatManager.Instance.SendSuspection(LocalizationHelper.FormatString("LOCAL_TEXT_CS_390") + ex.ToString());
        }
                               // The QuickSDK enterGame call is made only when that SDK is active,
                               // mirroring createRole in HandleCreateHero.
                               if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.QuickSDK)
                    {
                        QuickSDK.getInstance().enterGame(MonoSingleton<MMSDKBrige>.Instance.GameRoleInfo);
                    }
                     // The callback opens the main windows and then does login-time work that
                     // needs the scene, such as announcements, mails, and resending a cached
                     // order.
                     GameManager.Instance.StartLoadMainScene(() =>
                    {
                        MMUIManager.Instance.OpenWindow("MenuFixWindow");
                        MMUIManager.Instance.OpenWindow("FightWindow");
                        // 第一次进入游戏时，在没有完成欢迎兑换码的情况下，不要弹出邮件和公告弹窗，否则会导致欢迎兑换码弹窗挡住无法点击的情况
                        var guider =
                            Singleton<GuiderManager>.Instance.FOGuiderList.Find(
                                item => item.Tag == GuiderTag.Welcome);
                        // Announcements and mail handling run only once the Welcome guider is
                        // finished; otherwise they are skipped for this login.
                        if (guider.IsFinished)
                        {
                            Singleton<AnnouncementManager>.Instance.GetAnnouncementWhenLogin(data);
                            Singleton<MMUIManager>.Instance.OpenWindow("AnnouncementPopup");
                            Singleton<SDKPayMentManager>.Instance.HandleMailDealMails();
                        }

                        // 处理崩溃前未发送的订单
                        GameManager.Instance.TryResendCachedOrder();
                    });

                    // 离线收益处理
                    OfflineBonusManager.Instance.ProcessOfflineBonus();  

                // 应用内登录，登出&角色日志
                IxviVexDataLog.LogLoginOff(1, 0);

                // 联友选择角色
                LinYouSDKBrige.SelectRole(userHeroUUID, userHeroName, User.Me.CurHero.CurLevel.ToString(), DistrictManager.CurDistrict.DisId.ToString(), DistrictManager.CurDistrict.DisName);
                
                // 选择角色
                YueWenSDKBrige.SetRoleName(DistrictManager.CurDistrict.DisId.ToString(), userHeroName, MMSDKBrige.SDKUserName);

                // 选择角色
                SanxiangSDK.SetRole(userHeroUUID, userHeroName, DistrictManager.CurDistrict.DisId.ToString(), 1, 2, data["curTime"].ToString(), data["curTime"].ToString());

                // 选择角色
                EwanBrige.SelectRole(userHeroUUID, userHeroName, DistrictManager.CurDistrict.DisId.ToString(), DistrictManager.CurDistrict.DisName, User.Me.CurHero.RoleLevel);

                // 选择角色
                BrateZoSDKBrige.SetRole(userHeroUUID, userHeroName);
            }
            else
            {
                // Code 2 shows localized text and code 999 shows the server's errorInfo, and
                // confirming either one quits. Any other code only writes the log line below.
                var errorCode = (int)data["errorCode"];
                if (errorCode == 2)
                {
                    System.Action actionUserLocked = () =>
                    {
                        Application.Quit();
                    };
                    MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_391"),
                    "action_confirm", actionUserLocked));
                }
                else if(errorCode == 999)
                {
                    System.Action actionUserLocked = () =>
                    {
                        Application.Quit();
                    };
                    var errorInfo = data["errorInfo"].ToString();
                    MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", errorInfo,
                    "action_confirm", actionUserLocked));
                }
                Debug.Log("Fail to select this hero");
            }
        }
        
        /// <summary>
        /// Runs the same apply, events and save sequence as selection, but without changing the
        /// selected hero. It then delivers the offline bonus and flushes any messages that were
        /// held back.
        /// </summary>
        private void HandleRefresh(JsonData data)
        {
            var isSuccess = (bool)data["isSuccess"];
            if (isSuccess)
            {
                // 记录上次退出游戏的时间，用于计算离线奖励
                OfflineBonusManager.Instance.LastQuitTime = TimeHelper.TimeStampToDateTime(data["lastTime"].ToString());
                
                // 服务器时间校验
                ServerManager.Instance.RefreshTime(data["curTime"].ToString());

                // Unlike selection, refresh always applies server data; there is no local-load
                // branch.
                ServerDataManager.Instance.HandleOnUserRefreshData(data);
                OnServerDataEvent(data);
                // As in HandleSelectHero, if a ResetEvent listener throws, the save and the
                // refresh confirmation are skipped and the error is reported instead.
                try
                {
                    OnResetEvent(data);
                    LocalCacheDataManager.Instance.SaveImmediately();
                    DailyDataManager.Instance.ConfirmRefresh();
                }
                catch (Exception ex)
                {
                    AntiCheatManager.Instance.SendSuspection(LocalizationHelper.FormatString("LOCAL_TEXT_CS_390") + ex.ToString());
                }   

                // 检验并处理付款邮件
                Singleton<SDKPayMentManager>.Instance.HandleMailDealMails();

                // LastQuitTime was set at the top, so ProcessOfflineBonus below already uses the
                // time from this reply.
                Debug.Log("Refresh Success");

                // 离线收益处理
                if(OfflineBonusManager.Instance.ProcessOfflineBonus() > 1f)
                {
                    // 离线时间大于1s时，弹出奖励提示界面
                    MMUIManager.Instance.OpenWindow("OfflineBonusPopup", MMUIHelper.Hash(
                        "BonusData", OfflineBonusManager.Instance.CachedOfflineBonus,
                        "Title", LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_94")
                        
                        ));
                }

                // 发送缓存的消息
                if (ServerManager.Instance.CacheOrder != null)
                {
                    // The cached order and cached request are sent only after the refreshed data
                    // has been applied and saved.
                    ServerManager.Instance.CacheOrder.Send();
                }

                if (ServerManager.Instance.CachedRequest != null)
                {
                    // A cached request is resent independently of the cached order; both are sent
                    // if both exist.
                    ServerManager.Instance.CachedRequest.Resend();
                }
            }
            else
            {
                // Handles the same -1, 1 and 999 codes as login but has no code 0 case, so a
                // refresh failure never opens a url.
                var errorCode = (int)data["errorCode"];
                if(errorCode == -1)
                {
                    System.Action actionvalidatFailed = () =>
                    {
                        Application.Quit();
                    };
					MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_388"),
                    "action_confirm", actionvalidatFailed));
                }
                else if(errorCode == 1)
                {
                    System.Action actionCheatAttempt = () =>
                    {
                        Application.Quit();
                    };
                    MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_389"),
                    "action_confirm", actionCheatAttempt));
				}
                else if (errorCode == 999)
                {
                    System.Action actionUserLocked = () =>
                    {
                        Application.Quit();
                    };

                    var errorInfo = data["errorInfo"].ToString();
                    MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(
                    "content", errorInfo,
                    "action_confirm", actionUserLocked));
                }
                // Logged for every failure, including codes that showed a popup.
                Debug.Log("Fail to refresh game data");
            }
        }

        /// <summary>
        /// A failed logout reply is ignored, and the game stays as it is.
        /// </summary>
        private void HandleLogout(JsonData data)
        {
            var isSuccess = (bool)data["isSuccess"];
            if (isSuccess)
            {
                GameManager.Instance.ReloadGame(); 
            }
        }
        
        private void HandleChangeName(JsonData data)
        {
            // Parses the string form of the value instead of casting it, so both a JSON boolean
            // and the text "true" or "false" are accepted in any letter case.
            var isSuccess = bool.Parse(data["isSuccess"].ToString());
            if (isSuccess)
            {
                var newName = data["newName"].ToString();
                var heroInfo = User.Me.CurHero;
                // The price is deducted locally from CommonData rather than taken from the reply.
                // For example, 500 diamonds and a price of 100 leave 400, and because logging
                // happens after the deduction, the log receives 100 and 400 as int values.
                heroInfo.Diamond -= Singleton<CommonData>.Instance.ChangeNamePrice;
                IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.Diamond, 
                    (int)Singleton<CommonData>.Instance.ChangeNamePrice, (int)User.Me.CurHero.Diamond, IxviVexDataLog.ConsumeChangeType.ChangeName, "0");
                User.Me.CurHero.UserHeroName = newName;
                // Sent after the name is stored, so listeners reading CurHero see the new name.
                Singleton<MessageManager>.Instance.CastEvent("Data", "ChangeName");
            }
            else
            {
                var error = data["error"].ToString();
                MessageHelper.ShowShortMessage(error);
            }            
        }

        /// <summary>
        /// Stores the queue state in a static field on WaitingPopupUI, then takes one of three
        /// paths: continue creating or selecting, open the waiting popup, or notify the open or
        /// hidden popup to update.
        /// </summary>
        private void HandleUpdateWaitingStatus(JsonData data)
        {
            var isSuccess = bool.Parse(data["isSuccess"].ToString());
            if (isSuccess)
            {
                // Overwritten on every successful reply, so readers of CurWaitingData always see
                // the latest queue state.
                WaitingPopupUI.CurWaitingData = JsonHelper.Deserialize<WaitingPopupUI.WaitingData>(data["waitingData"].ToJson());
                if (!WaitingPopupUI.CurWaitingData.NeedWaiting) // 可以创建/登录
                {
                    if (WaitingPopupUI.CurWaitingData.IsCreateHero) // 继续创建流程
                    {
                        // The create or select request itself is not sent here; a WaitingEvent is
                        // cast for its listeners to continue the flow.
                        Singleton<MessageManager>.Instance.CastEvent("WaitingEvent", "CreateHero");
                    }
                    else // 继续登录流程
                    {
                        Singleton<MessageManager>.Instance.CastEvent("WaitingEvent", "SelectHero");
                    }
                }
                else if(!MMUIManager.Instance.IsWindowOpen("WaitingPopup") && !WaitingPopupUI.IsHiding) // 没在排队界面打开状态且不是隐藏状态
                {
                    // Opened only when it is closed and not hidden. CheckWaitingStatus clears the
                    // hidden flag, so the next check can open it again.
                    MMUIManager.Instance.OpenWindow("WaitingPopup");
                }
                else
                {
                    // Reached when the popup is already open or hidden; only an update event is
                    // sent, and no window is opened.
                    Singleton<MessageManager>.Instance.CastEvent("WaitingEvent", "UpdateStatus");
                }
            }
            else
            {
                var error = data["error"].ToString();
                // The server's error text is shown as is, and the stored queue state is left
                // unchanged.
                MessageHelper.ShowShortMessage(error);
            }
        }
    }
}

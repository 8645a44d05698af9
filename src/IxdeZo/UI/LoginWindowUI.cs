/*
 * Runs the login screen and the path from platform sign-in to game login. LoadContent finds
 * widgets by child name, and OnInitialize then uses those fields to wire the buttons and subscribe
 * DataEventHandler to "Data" messages. The WeChat, QQ and visitor buttons clear the static
 * IsBinding flag and start an SDK login. The result returns as a "SdkStateChange" message, which
 * either posts a binding request or reloads the district list, then connects the game and chat
 * servers, fetches announcements and shows LoginPanel. QuickLogin logs the account in with the SDK
 * user name, or with the device identifier when no SDK type is set, and swaps its button for a
 * progress bar.
 */
using System;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
using XLua;

namespace IxdeZo.UI
{
    [LuaCallCSharp]
    [Hotfix(HotfixFlag.Stateless)]
    public class LoginWindowUI : MMUIBaseWindow
    {
        private GameObject LoginPanel;
        private GameObject SDKPanel;
        private GameObject btn_weChat;
        private GameObject btn_qq;
        private GameObject btn_visitor;

        private GameObject btn_quickLogin;
        private GameObject btn_wechatLogout;

        private GameObject progressBar;
        private UITexture curProgress;

        private UIInput inputId;

        // 区服信息
        private GameObject districtPage;
        private UISprite curStateIcon;
        private UILabel curStateLabel;
        private UILabel curDistrictDes;
        private GameObject btn_changeDistrict;

        private UILabel label_versionName;

        private GameObject bindingPage;
        private GameObject allAnnouncePage;//查看公告
        /// <summary>
        /// One-shot flag read in OnWindowOpen: when it is true, opening the window starts an SDK
        /// login and clears the flag, so a later reopen does not repeat it.
        /// </summary>
        public static bool ShowSDKLogin = false;

        #region Logic Methods

        public void RegisterEvent()
        {
            MessageManager.Instance.AddListener(DataEventHandler, "Data");
        }

        public void DataEventHandler(string key, System.Collections.Hashtable hash)
        {
            if (key == "ChangeDistrict")
            {
                // A district change is acted on only while the window is showing. The current
                // server connection is closed before Refresh redraws the button from
                // DistrictManager.CurDistrict, and then the game and chat servers are connected
                // again.
                if (gameObject.activeSelf)
                {
                    ServerManager.Instance.Close();
                    Refresh();
                    ServerManager.Instance.ConnectCurServer();
                    ChatServerManager.Instance.Connect();
                    districtPage.SetActive(false);
                }
            }

            if (key == "SdkStateChange")
            {
                // The message table must carry a bool under "isSuccess"; a missing key unboxes
                // null and throws.
                bool isSuccess = (bool)hash["isSuccess"];
                if (isSuccess)
                {
                    TWLogManager.LogProgress(TWLogProgress.SDK载入成功);
                    // IsBinding sends a successful sign-in to the binding request instead of the
                    // district path. Each SDK login button sets it to false before logging in.
                    if (IsBinding)
                    {
                        Binding();
                    }
                    else
                    {
                        // Only a successful list refresh continues the login path. When state is
                        // false, the callback does nothing and the panels keep their visibility.
                        DistrictManager.RefreshDistrictList((state, message) =>
                        {
                            if (state == true)
                            {
                                btn_changeDistrict.SetActive(true);
                                bindingPage.SetActive(false);
                                // 刷新界面
                                Refresh();
                                // sdk登录成功后 开始连接服务器
                                ServerManager.Instance.ConnectCurServer();
                                ChatServerManager.Instance.Connect();
                                GetAllAnnounceData();
                                LoginPanel.SetActive(true);
                            }
                        });// 刷新服务器列表
                    }

                }
                else
                {
                    Refresh();
                }
            }
        }

        #endregion Logic Method

        #region Override Method

        public override void LoadContent()
        {
            base.LoadContent();

            // Every lookup uses a fixed child name, and several search under an earlier result:
            // the sign-in buttons under SDKPanel, curProgress under progressBar, and the state
            // icon, its label and the district name under btn_changeDistrict. Renaming or moving
            // these children breaks the lookups.
            LoginPanel = MMUIHelper.FindDeepChild(gameObject, "LoginPanel").gameObject;
            SDKPanel = MMUIHelper.FindDeepChild(gameObject, "SDKPanel").gameObject;
            btn_weChat = MMUIHelper.FindDeepChild(SDKPanel, "btn_weChat").gameObject;
            btn_qq = MMUIHelper.FindDeepChild(SDKPanel, "btn_qq").gameObject;
            btn_visitor = MMUIHelper.FindDeepChild(SDKPanel, "btn_visitor").gameObject;

            btn_quickLogin = MMUIHelper.FindDeepChild(gameObject, "btn_quickLogin").gameObject;
            btn_wechatLogout = MMUIHelper.FindDeepChild(gameObject, "wechatLogout").gameObject;

            progressBar = MMUIHelper.FindDeepChild(gameObject, "progress").gameObject;
            curProgress = MMUIHelper.FindDeepChild<UITexture>(progressBar, "curProgress");

            inputId = MMUIHelper.FindDeepChild<UIInput>(gameObject, "inputID");
            districtPage = MMUIHelper.FindDeepChild(gameObject, "selectDistrictBg").gameObject;
            btn_changeDistrict = MMUIHelper.FindDeepChild(gameObject, "btn_district").gameObject;

            curStateIcon = MMUIHelper.FindDeepChild<UISprite>(btn_changeDistrict, "state");
            curStateLabel = MMUIHelper.FindDeepChild<UILabel>(curStateIcon.gameObject, "Label");
            curDistrictDes = MMUIHelper.FindDeepChild<UILabel>(btn_changeDistrict, "label_disName");

            label_versionName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_versionName");

            bindingPage = MMUIHelper.FindDeepChild(gameObject, "bindingPage").gameObject;
            allAnnouncePage = MMUIHelper.FindDeepChild(gameObject, "annoucementPage").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            RegisterEvent();

            UIEventListener.Get(btn_quickLogin).onClick = QuickLogin;
            UIEventListener.Get(btn_weChat).onClick = WechatLogin;
            UIEventListener.Get(btn_qq).onClick = QQLogin;
            UIEventListener.Get(btn_visitor).onClick = VisitorLogin;
            UIEventListener.Get(btn_wechatLogout).onClick = WechatLogout;
            UIEventListener.Get(btn_changeDistrict).onClick = delegate (GameObject buttonGo)
            {
                districtPage.SetActive(true);
                districtPage.GetComponent<DistrictPageUI>().Refresh();
            };
            // The district button and LoginPanel stay hidden until the district list has loaded
            // after an SDK sign-in.
            btn_changeDistrict.SetActive(false);

            LoginPanel.SetActive(false);
        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            CommonWaiting.Instance.SetActive(false);
            label_versionName.text = UniData.Instance.VersionName;
            Refresh();

            IxviVexBrige.OnEnterLogin();
            // Consumes the static flag, so one request for SDK login triggers exactly one SDKLogin
            // call.
            if (ShowSDKLogin == true)
            {
                MMSDKBrige.Instance.SDKLogin();
                ShowSDKLogin = false;
            }
        }

        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(DataEventHandler, "Data");
            base.OnDestroy();
        }

        #endregion Override Method

        #region UI Method

        /// <summary>
        /// Shows either the SDK sign-in panel or the login panel, never both. The logout button is
        /// hidden first and reshown only on the login-panel path when the iOS SDK type is
        /// WeChatAndQQ.
        /// </summary>
        public void RefreshLoginUI()
        {
            btn_wechatLogout.SetActive(false);
            bool needWechatLogin = MMSDKBrige.Instance.NeedWechatLoginButton();
            if (needWechatLogin)
            {
                SDKPanel.SetActive(true);
                LoginPanel.SetActive(false);
            }
            else
            {
                SDKPanel.SetActive(false);
                LoginPanel.SetActive(true);
                if (MMSDKBrige.Instance.IOSSdkType == MMSDKBrige.IOSSDKType.WeChatAndQQ)
                {
                    btn_wechatLogout.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Always hides the progress bar. With no current district it stops there and leaves the
        /// quick login button and texts as they were. Otherwise it shows the button and fills the
        /// state sprite, the state text and a localized line built from the district id and name.
        /// </summary>
        private void Refresh()
        {
            progressBar.SetActive(false);
            if (DistrictManager.CurDistrict != null)
            {
                btn_quickLogin.SetActive(true);
                curStateIcon.spriteName = CommonUIUtil.GetDistrictStateSN(DistrictManager.CurDistrict.DisState);
                curStateLabel.text = CommonUIUtil.GetDistrictStateDes(DistrictManager.CurDistrict.DisState);
                curDistrictDes.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_102", DistrictManager.CurDistrict.DisId, DistrictManager.CurDistrict.DisName);
            }
        }

        /// <summary>
        /// CheckGuestLoginTime runs first in the condition, so the stored flag is written on the
        /// first call whatever the login type. Only a guest's second or later call shows the popup:
        /// yes opens bindingPage and no continues with QuickLogin.
        /// </summary>
        private void CheckBinding(GameObject button)
        {
            if (CheckGuestLoginTime() == true && MMSDKBrige.LoginType == MMSDKBrige.SDKLoginType.Guest)
            {
                string content = LocalizationHelper.FormatString("LOCAL_TEXT_CS_527");
                Action action_yes = () =>
                {
                    bindingPage.SetActive(true);
                };
                Action action_no = () =>
                {
                    QuickLogin(button);
                };
                MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content", content, "action_yes", action_yes, "action_no", action_no));
            }
            else
            {
                QuickLogin(button);
            }
        }

        /// <summary>
        /// When any iOS or Android SDK type is set, an empty SDK user name restarts SDK login and
        /// returns early, leaving the button and progress bar untouched. The button argument is
        /// never read, so BindingCallBack can pass null.
        /// </summary>
        private void QuickLogin(GameObject button)
        {
            //登录GameServer
            if (MMSDKBrige.Instance.IOSSdkType != MMSDKBrige.IOSSDKType.None ||
                       MMSDKBrige.Instance.AndroidSdkType != MMSDKBrige.AndroidSDKType.None)
            {
                //如果平台登录失败的话，重新登录平台
                if (string.IsNullOrEmpty(MMSDKBrige.SDKUserName))
                {
                    MMSDKBrige.Instance.SDKLogin();
                    return;
                }
                else
                {
                    AccountManager.Instance.Login(MMSDKBrige.SDKUserName);
                }
            }
            else
            {
                AccountManager.Instance.Login(SystemInfo.deviceUniqueIdentifier);
            }

            // After a login request, the button is swapped for the progress bar. The bar is drawn
            // three quarters full (0.75) until the next Refresh hides it.
            btn_quickLogin.SetActive(false);
            progressBar.SetActive(true);

            curProgress.fillAmount = 0.75f;
        }

        private void WechatLogin(GameObject btn)
        {
            IsBinding = false;
            MMSDKBrige.Instance.WeChatLogin();
        }

        private void QQLogin(GameObject btn)
        {
            IsBinding = false;
            MMSDKBrige.Instance.QQLogin();
        }

        private void VisitorLogin(GameObject btn)
        {
            IsBinding = false;
            MMSDKBrige.Instance.VisitorLogin();
        }

        private void WechatLogout(GameObject btn)
        {
            MMSDKBrige.Instance.WechatLogout();
        }

        /// <summary>
        /// Returns false only when the "guestLogined" key is absent, and in that case writes and
        /// saves the key, so every later call returns true, even after the app restarts. Example: a
        /// fresh install gives false on the first call and true on the second.
        /// </summary>
        private bool CheckGuestLoginTime()
        {
            if (PlayerPrefs.HasKey("guestLogined"))
            {
                return true;
            }
            else
            {
                PlayerPrefs.SetString("guestLogined", "true");
                PlayerPrefs.Save();
                return false;
            }
        }

        /// <summary>
        /// Posts the device identifier as the old user name, with the SDK user name and login type,
        /// to "user/binding". The path is appended to MainServerUri with no separator added.
        /// Connect and overall timeouts are both 8 seconds, and the result arrives in
        /// BindingCallBack.
        /// </summary>
        private void Binding()
        {
            BestHTTP.HTTPRequest req = new BestHTTP.HTTPRequest(new Uri($"{ServerManager.MainServerUri}user/binding"), BestHTTP.HTTPMethods.Post, BindingCallBack);
            req.Timeout = new TimeSpan(0, 0, 8);
            req.ConnectTimeout = new TimeSpan(0, 0, 8);
            req.AddField("oldUserName", SystemInfo.deviceUniqueIdentifier);
            req.AddField("userName", MMSDKBrige.SDKUserName);
            req.AddField("loginType", MMSDKBrige.LoginType.ToString());
            req.Send();
        }

        private void BindingCallBack(BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
        {
            // A null response, a failed request or any status other than 200 shows a localized
            // failure message and leaves the binding page open.
            if (response == null || response.IsSuccess == false || response.StatusCode != 200)
            {
                Debug.Log("binding fail");
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_528"));
                return;
            }

            // The body must be JSON with a bool "isSuccess" and, on failure, a "message" that is
            // shown to the player. On success, the binding page closes and QuickLogin runs without
            // a button.
            var js = LitJson.JsonMapper.ToObject(response.DataAsText);
            bool isSuccess = (bool)js["isSuccess"];
            if (isSuccess == false)
            {
                MessageHelper.ShowShortMessage(js["message"].ToString());
                return;
            }
            bindingPage.SetActive(false);
            Refresh();
            QuickLogin(null);
        }

        /// <summary>
        /// Shows the waiting overlay while the bulletin is fetched with the same 8-second timeouts;
        /// GetAllAnnounceDataCallBack hides it again.
        /// </summary>
        private void GetAllAnnounceData()
        {
            CommonWaiting.Instance.SetActive(true);
            BestHTTP.HTTPRequest req = new BestHTTP.HTTPRequest(new Uri($"{ServerManager.MainServerUri}bulletin/get-server-bulletin"), BestHTTP.HTTPMethods.Get, GetAllAnnounceDataCallBack);
            req.Timeout = new TimeSpan(0, 0, 8);
            req.ConnectTimeout = new TimeSpan(0, 0, 8);
            req.Send();
        }

        private void GetAllAnnounceDataCallBack(BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
        {
            // The overlay is hidden before any check, so a failed request also clears it and
            // otherwise shows nothing. The body must hold "text1" and "text2", which are passed to
            // the announcement page as it opens.
            CommonWaiting.Instance.SetActive(false);
            if (response == null || response.IsSuccess == false || response.StatusCode != 200)
            {
                return;
            }

            var js = LitJson.JsonMapper.ToObject(response.DataAsText);
            var text1 = js["text1"].ToString();
            var text2 = js["text2"].ToString();
            allAnnouncePage.SetActive(true);
            allAnnouncePage.GetComponent<AllAnnouncePage>().SetContent(text1, text2);
        }

        #endregion UI Method
        public static bool IsBinding = false;
    }
}

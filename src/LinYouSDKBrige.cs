/*
 * Connects the game to an Android SDK through Java methods on the current activity, active only
 * when MMSDKBrige's AndroidSdkType is LinYou. After a login, LoginResult posts the SDK's data to
 * the game server for verification. On success it fills MMSDKBrige's session fields, calls
 * StateChange(true), reports the verified uid back through the static LoginSuccess and shows the
 * floating menu. Any failed verification ends in a popup whose confirm button quits the app. The
 * other static methods report role, level, menu and account events, and the instance methods
 * handle exit and logout.
 */
using UnityEngine;
using System;
using IxdeZo;
using IxdeZo.UI;
using FensaVel;
using FensaVel.UI;
using UIScripts = UI.UIScripts;
using BestHTTP;
using LitJson;

public class LinYouSDKBrige : MonoBehaviour
{
    //安卓包
    private static void innerCall(string strFunction, object[] inParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.LinYou)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call(strFunction, inParams);
                    }
                }
            }
        }
    }

    //执行登录
    public static void Login()
    {
        Debug.LogError("Start to Login");
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("Login", arrayList.ToArray());
    }

    //参的数的是需要传的json数据
    public static void Pay(string strParams)
    {
        Debug.LogError("Start to Pay");
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(strParams);
        innerCall("Pay", arrayList.ToArray());
    }

    //服务器验证
    public static void LoginSuccess(string uid)
    {
        Debug.LogError("Start to Pay");
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(uid);
        innerCall("LoginSuccess", arrayList.ToArray());
    }

    /// <summary>
    /// 进入角色
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="roleLevel"></param>
    /// <param name="zoneId"></param>
    /// <param name="zoneName"></param>
    public static void SelectRole(string roleId, string roleName, string roleLevel, string zoneId, string zoneName)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleId);
        arrayList.Add(roleName);
        arrayList.Add(roleLevel);
        arrayList.Add(zoneId);
        arrayList.Add(zoneName);
        innerCall("SelectRole", arrayList.ToArray());
    }

    /// <summary>
    /// 上传用户数据
    /// </summary>
    /// <param name="roleName"></param>
    /// <param name="roleId"></param>
    /// <param name="level"></param>
    /// <param name="type"></param>
    public static void ReportData(string roleName, string roleId, string level, string type)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleName);
        arrayList.Add(roleId);
        arrayList.Add(level);
        arrayList.Add(type);
        innerCall("ReportData", arrayList.ToArray());
    }

    /// <summary>
    /// 开启悬浮按钮
    /// </summary>
    public static void ShowFloatMenu()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("ShowFloatMenu", arrayList.ToArray());
    }
    /// <summary>
    /// 关闭悬浮按钮
    /// </summary>
    public static void HideFloatMenu()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("HideFloatMenu", arrayList.ToArray());
    }
    /// <summary>
    /// 切换账号
    /// </summary>
    public static void SwitchAccount()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("SwitchAccount", arrayList.ToArray());
    }
    /// <summary>
    /// 创建角色
    /// </summary>
    public static void CreateRole(string roleName)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleName);
        innerCall("CreateRole", arrayList.ToArray());
    }
    /// <summary>
    /// 等级提升
    /// </summary>
    public static void UpgradeRole(string roleName, string level)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleName);
        arrayList.Add(level);
        innerCall("UpgradeRole", arrayList.ToArray());
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public static void ExitGame()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("ExitGame", arrayList.ToArray());
    }

    //注销
    public static void Logout()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("Logout", arrayList.ToArray());
    }

    public void LoginResult(string msg)
    {
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_331"));

        // The SDK payload is forwarded unchanged as the "data" form field of a POST to the verify
        // endpoint on the main server. Both the connect and the overall timeout are 8 seconds.
        var http = new HTTPRequest(new Uri(ServerManager.MainServerUri + "verify/verify-linyousdk-account"));
        http.MethodType = HTTPMethods.Post;
        http.Timeout = new System.TimeSpan(0, 0, 8);
        http.ConnectTimeout = new System.TimeSpan(0, 0, 8);
        http.AddField("data", msg);
        http.Send();
        http.Callback = (HTTPRequest originalRequest, HTTPResponse response) =>{
            // A null response, an unsuccessful response or any status other than 200 all lead to
            // the same quit popup.
            if(response == null || !response.IsSuccess || response.StatusCode != 200)
            {
                Action onConfirm =
                delegate ()
                {
                    Application.Quit();
                };
                MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(new object[] { "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"), "action_confirm", onConfirm })); 
                return;
            }
            // The body must be JSON with a bool "isSuccess". When it is true, the explicit casts
            // below also need "sessionId" and "uId" as strings.
            JsonData data = LitJson.JsonMapper.ToObject(response.DataAsText);
            bool isSuccess = (bool)data["isSuccess"];
            if(isSuccess)
            {
                MMSDKBrige.SessionID = (string)data["sessionId"];
                MMSDKBrige.Platform_User_ID = (string)data["uId"];
                // The user name is the uId with a "-3@" prefix, so a uId of "456" gives "-3@456",
                // while Platform_User_ID keeps the bare uId.
                MMSDKBrige.SDKUserName = "-3@"+(string)data["uId"];

                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
                MonoSingleton<MMSDKBrige>.Instance.StateChange(true);
                // Runs after StateChange(true), so the SDK is told of the login only once the game
                // has already switched state.
                LoginSuccess((string)data["uId"]);
                ShowFloatMenu();
            }
            else
            {
                Action onConfirm =
                delegate ()
                {
                    Application.Quit();
                };
                MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(new object[] { "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"), "action_confirm", onConfirm }));
            }
        };
        
    }

    public void PayResult(string data)
    {
    }

    public void ExitGameMenu(string msg)
    {
        // Confirming logs the player off only if a game session started, then ends play and quits.
        // Unlike the Ewan bridge, it sends no role-exit report.
        Action onYes = delegate ()
       {
           if (GameManager.IsGameStart)
           {
               IxviVexDataLog.LogLoginOff(2, 0);
           }

           IxviVexBrige.OnEndPlay();
           Application.Quit();
       };
        MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash(new object[] { "content", LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_121"), "action_yes", onYes }));
    }

    public void LogoutSuccess(string msg)
    {
        // The user name is cleared before the logout request goes out, and ShowSDKLogin makes the
        // login window offer SDK login again.
        MMSDKBrige.SDKUserName = string.Empty;
        UIScripts.AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
        MonoSingleton<GameManager>.Instance.SendLogoutRequest();
        LoginWindowUI.ShowSDKLogin = true;
    }
}

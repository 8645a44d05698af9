/*
 * Drives the Sanxiang SDK type through Java methods on the current activity and completes its
 * login by verifying the SDK result with the game server. innerCall runs only on Android when
 * MMSDKBrige selects AndroidSDKType.Sanxiang, so every static call is a no-op otherwise.
 * LoginResult posts the SDK data to the server, and only a reply with isSuccess true sets
 * MMSDKBrige's session id, user id and user name and calls StateChange(true). Any failure opens a
 * popup that quits the app.
 */
using UnityEngine;
using System.Collections;
using BestHTTP;
using LitJson;
using IxdeZo;
using IxdeZo.UI;
using FensaVel;
using FensaVel.UI;

public class SanxiangSDK : MonoBehaviour {

    static void innerCall(string strFunction, object[] inParams)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.Sanxiang)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                    currentActivity.Call(strFunction, inParams);
                }
            }
        }
    }

    /// <summary>
    /// 登录
    /// </summary>
    public static void Login()
    {
        Debug.LogError("Start to Login");
        ArrayList list = new ArrayList();
        innerCall("Login", list.ToArray());
    }

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="strParams"></param>
    public static void Pay(string strParams)
    {
        Debug.LogError("Start to Pay");
        ArrayList list = new ArrayList();
        list.Add(strParams);
        innerCall("Pay", list.ToArray());
    }

    /// <summary>
    /// Seven arguments reach the Java SetRole method by position; level and dataType are boxed ints
    /// and the rest are strings.
    /// </summary>
    public static void SetRole(string roleId,string roleName,string serverId,int level,int dataType,string roleCTime,string roleLevelMTime)
    {
        ArrayList list = new ArrayList();
        list.Add(roleId);
        list.Add(roleName);
        list.Add(serverId);
        list.Add(level);
        list.Add(dataType);
        list.Add(roleCTime);
        list.Add(roleLevelMTime);
        innerCall("SetRole", list.ToArray());
    }

    public static void ExitApp()
    {
        ArrayList list = new ArrayList();
        innerCall("ExitApp", list.ToArray());
    }

    public void LoginResult(string result)
    {
        // The result holds two parts split on '|', game id first and data second: "g1|xyz" gives
        // gameID "g1" and data "xyz". A result without '|' throws when index 1 is read, and any
        // parts after the second are ignored.
        string[] loginAPI = result.Split('|');
        string gameID = loginAPI[0];
        string data = loginAPI[1];
        
        Debug.LogError(gameID);
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_331"));
        // Posts data and gameID as form fields with 8-second connect and overall timeouts; a null
        // response, a failed transfer or a non-200 status leads to the quit popup.
        HTTPRequest request = new HTTPRequest(new System.Uri(ServerManager.MainServerUri + "verify/verify-sanxiangsdk-account"));
        request.MethodType = HTTPMethods.Post;
        request.Timeout = new System.TimeSpan(0, 0, 8);
        request.ConnectTimeout = new System.TimeSpan(0, 0, 8);
        request.AddField("data", data);
        request.AddField("gameID", gameID);
        request.Send();
        request.Callback = (originalRequest, response) =>
        {
            if (response == null || !response.IsSuccess || response.StatusCode != 200)
            {
                System.Action action = () =>
                {
                    UnityEngine.Application.Quit();
                };

                Singleton<MMUIManager>.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(new object[]{ 
                                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"),
                                    "action_confirm",  action
                }));
                return;
            }
            else
            {
                var jsonData = JsonMapper.ToObject(response.DataAsText);
                var isSuccess = (bool)jsonData["isSuccess"];
                if (isSuccess)
                {
                    // Unlike the QuickSDK path, the session id and user id come from the server
                    // reply rather than from the SDK; the user name is "-4@" followed by uId.
                    MMSDKBrige.SessionID = jsonData["sessionId"].ToString();
                    MMSDKBrige.Platform_User_ID = jsonData["uId"].ToString();
                    MMSDKBrige.SDKUserName = "-4@" + jsonData["uId"];
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
                    MMSDKBrige.Instance.StateChange(true);
                }
                else
                {
                    System.Action action = () =>
                    {
                        UnityEngine.Application.Quit();
                    };

                    Singleton<MMUIManager>.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(new object[]{ 
                                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"),
                                    "action_confirm",  action
                    }));
                }
            }
        };
    }

    public void LogoutSuccess(string msg)
    {
        // Clears the user name, plays a 0.3-second fade, sends the game logout request and sets
        // LoginWindowUI.ShowSDKLogin.
        MMSDKBrige.SDKUserName = string.Empty;
        UI.UIScripts.AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
        GameManager.Instance.SendLogoutRequest();
        LoginWindowUI.ShowSDKLogin = true;
    }

    public void ExitGameSuccess(string msg)
    {
        // The login-off log is written only when GameManager.IsGameStart is set, while OnEndPlay
        // runs before every quit.
        if(GameManager.IsGameStart)
        {
            IxviVexDataLog.LogLoginOff(2, 0);
        }
        IxviVexBrige.OnEndPlay();
        Application.Quit();
    }

}

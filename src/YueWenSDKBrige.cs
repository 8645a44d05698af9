/*
 * Drives the YueWen SDK type through Java methods on the current activity: login, pay, role and
 * server reporting, and logout. innerCall runs only on Android when MMSDKBrige selects
 * AndroidSDKType.YueWen, so every static call does nothing otherwise. LoginResult sends the SDK
 * token to the game server, and only a reply with isSuccess true stores the returned session id
 * and user id and calls StateChange(true). A failed request or a false isSuccess opens a popup
 * whose confirm action quits the app.
 */
using UnityEngine;
using System.Collections;
using BestHTTP;
using LitJson;
using IxdeZo;
using IxdeZo.UI;
using FensaVel;
using FensaVel.UI;

public class YueWenSDKBrige : MonoBehaviour {

    static void innerCall(string strFunction, object[] inParams)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.YueWen)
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
        // Login and Logout pass an empty argument array, so their Java methods are called with no
        // arguments.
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
    /// Arguments reach the Java SetRoleName method by position: server id, role name, then user id.
    /// SetServer sends server id, then user id.
    /// </summary>
    public static void SetRoleName(string serverId, string roleName, string userId)
    {
        ArrayList list = new ArrayList();
        list.Add(serverId);
        list.Add(roleName);
        list.Add(userId);
        innerCall("SetRoleName", list.ToArray());
    }

    public static void SetServer(string serverId, string userId)
    {
        ArrayList list = new ArrayList();
        list.Add(serverId);
        list.Add(userId);
        innerCall("SetServer", list.ToArray());
    }

    public static void Logout()
    {
        ArrayList list = new ArrayList();
        innerCall("Logout", list.ToArray());
    }


    public void LoginResult(string token)
    {
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_331"));
        // Only the token is posted, as a form field, with 8-second connect and overall timeouts.
        HTTPRequest request = new HTTPRequest(new System.Uri(ServerManager.MainServerUri + "verify/verify-yuewensdk-account"));
        request.MethodType = HTTPMethods.Post;
        request.Timeout = new System.TimeSpan(0, 0, 8);
        request.ConnectTimeout = new System.TimeSpan(0, 0, 8);
        request.AddField("token", token);
        request.Send();
        request.Callback = (originalRequest, response) =>
        {
            // A null response, a failed transfer or a status other than 200 is handled like a
            // rejected token: a popup whose confirm action quits.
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
                    MMSDKBrige.SessionID = jsonData["sessionId"].ToString();
                    MMSDKBrige.Platform_User_ID = jsonData["uId"].ToString();
                    // The user name is "212@" followed by the uId from the reply; for example, uId
                    // 77 gives "212@77".
                    MMSDKBrige.SDKUserName = "212@" + jsonData["uId"];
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
        // Clears the user name before the fade and the game logout, then sets
        // LoginWindowUI.ShowSDKLogin to true.
        MMSDKBrige.SDKUserName = string.Empty;
        UI.UIScripts.AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
        GameManager.Instance.SendLogoutRequest();
        LoginWindowUI.ShowSDKLogin = true;
    }

}

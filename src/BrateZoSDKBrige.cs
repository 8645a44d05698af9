/*
 * Bridges the game to an Android SDK through the Unity activity. Static methods forward login,
 * payment, server, role, binding, friend and exit requests to Java methods of the same name on the
 * current activity. Public instance methods receive results as strings and update MMSDKBrige and
 * the UI. Every outgoing call except GetBindingStatus goes through innerCall, so it reaches Java
 * only on Android with MMSDKBrige's AndroidSdkType set to BrateZo. The static InLogin flag is
 * raised by Login and cleared by LoginResult.
 */
using UnityEngine;
using System;
using FensaVel;
using FensaVel.UI;
using UIScripts = UI.UIScripts;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;
using LitJson;

public class BrateZoSDKBrige : MonoBehaviour
{

    /// <summary>
    /// Becomes true once Login has issued its request and stays true until LoginResult arrives. It
    /// is set whether or not innerCall actually reached Java.
    /// </summary>
    public static bool InLogin = false;

    /// <summary>
    /// Looks up UnityPlayer.currentActivity and invokes strFunction on it with inParams, and the
    /// using blocks dispose both JNI references right after the call. Off Android, or under another
    /// SDK type, the call is dropped without error.
    /// </summary>
    private static void innerCall(string strFunction, object[] inParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.BrateZo)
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

    //登录游戏
    public static void Login()
    {
        Debug.LogError("Start to Login");
        // An empty ArrayList gives a zero-length object[], so the Java method is called with no
        // arguments.
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("Login", arrayList.ToArray());
        InLogin = true;
    }

    //参的数的是需要传的json数据
    public static void Pay(string strParams)
    {
        Debug.LogError("Start to Pay");
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(strParams);
        innerCall("Pay", arrayList.ToArray());
    }
 public static void PayItem(string strParams)
    {
        Debug.LogError("Start to Pay");
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(strParams);
        innerCall("PayItem", arrayList.ToArray());
    }

    //设置服务器
    public static void SetServer(string serverId, string noticeUrl)
    {
        // Arguments are positional: serverId goes first and noticeUrl second.
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(serverId);
        arrayList.Add(noticeUrl);
        innerCall("SetServer", arrayList.ToArray());
    }


    //设置角色
    public static void SetRole(string roleId, string roleName)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleId);
        arrayList.Add(roleName);
        innerCall("SetRole", arrayList.ToArray());
    }

    public static void ExitGame()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("ExitGame", arrayList.ToArray());
    }

    public static void OnPurchase(string amount)//首次支付接口
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(amount);
        innerCall("OnPurchase", arrayList.ToArray());
    }

    //创建角色
    public static void OnCreateRole(string roleName)//创建角色接口
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleName);
        innerCall("OnCreateRole", arrayList.ToArray());
    }

    /// <summary>
    /// Checks only the platform, not AndroidSdkType, and reads a bool back from the Java method.
    /// Off Android it returns false without calling anything.
    /// </summary>
    public static bool GetBindingStatus()//获取邮箱绑定状态
    {
        bool _isbind = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            _isbind = jo.Call<bool>("GetBindingStatus");
        }
        return _isbind;
    }

    //绑定
    public static void ShowBindingView(string msg)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(msg);
        innerCall("ShowBindingView", arrayList.ToArray());
    }

    public static void GetGameFriends()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("GetGameFriends", arrayList.ToArray());
    }
    public static void GetInvitableFriends()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("GetInvitableFriends", arrayList.ToArray());
    }
    /// <summary>
    /// 邀请好友
    /// </summary>
    /// <param name="friendId">好友ID</param>
    public static void InviteFriend(string friendId)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(friendId);
        innerCall("InviteFriend", arrayList.ToArray());
    }

    /// <summary>
    /// Public instance methods with one string parameter, like this one, have the shape a native
    /// plugin can reach through UnitySendMessage on this component's GameObject. The raw
    /// friend-list payload is handed to FbFriendsManager unparsed.
    /// </summary>
    public void GetInvitableFriendsCallback(string data)
    {
        Singleton<FbFriendsManager>.Instance.GetFriendsListSuccess(data);
    }

    public void GetGameFriendsCallback(string data)
    {

    }

    public void InviteFriendCallback(string data)
    {
        // Only the exact string "success" counts. Any other value, including a different case,
        // shows the failure message, and a null data throws here.
        if (data.Equals("success"))
        {
            Singleton<FbFriendsManager>.Instance.InvideFriendCallBack(data);
        }
        else
        {
            MessageHelper.ShowShortMessage("邀請失敗");
        }
    }

    public void LoginResult(string result)
    {
        MessageHelper.ShowShortMessage("SDK登錄成功,開始驗證帳號");
        InLogin = false;
        // The one SDK result string becomes the session ID, the platform user ID and the SDK user
        // name, so all three are identical before StateChange(true) runs.
        MMSDKBrige.SessionID = result;
        MMSDKBrige.Platform_User_ID = result;//串联id==sessonId
        MMSDKBrige.SDKUserName = result;
        MessageHelper.ShowShortMessage("驗證帳號成功");
        MonoSingleton<MMSDKBrige>.Instance.StateChange(true);

    }

    public void LogoutSuccess(string msg)
    {//注销回调
        // The user name is cleared before the logout request is sent, and ShowSDKLogin makes the
        // login window offer SDK login again.
        MMSDKBrige.SDKUserName = string.Empty;
        UIScripts.AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
        MonoSingleton<GameManager>.Instance.SendLogoutRequest();
        LoginWindowUI.ShowSDKLogin = true;
    }

    public void ExitGameSuccess(string msg)
    {//退出游戏
        // The login-off record is written only if a game session started, while OnEndPlay and
        // Application.Quit run in every case.
        if (GameManager.IsGameStart)
        {
            IxviVexDataLog.LogLoginOff(2, 0);
        }

        IxviVexBrige.OnEndPlay();
        Application.Quit();
    }

}

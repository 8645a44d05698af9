/*
 * Forwards login, payment, float-menu, account and role-lifecycle events to Java methods of the
 * same name on the current Android activity, only when MMSDKBrige's AndroidSdkType is Ewan. Login,
 * account-switch and exit events come back as string callbacks. LoginResult parses the SDK's JSON
 * and fills MMSDKBrige's session fields before calling StateChange(true). OnSwitchAccount clears
 * the user name and returns to the SDK login screen. ExitGameMenu asks the player to confirm, then
 * reports the role exit to the SDK before quitting.
 */
using UnityEngine;
using System;
using IxdeZo;
using IxdeZo.UI;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using System.Collections;
using UIScripts = UI.UIScripts;

public class EwanBrige : MonoBehaviour
{
    /// <summary>
    /// The named Java method is called on UnityPlayer.currentActivity only on Android with the Ewan
    /// SDK type selected. In any other case nothing happens and no error is raised.
    /// </summary>
    private static void innerCall(string strFunction, object[] inParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.Ewan)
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

    public static void ShowFloatMenu(){
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("ShowFloatMenu", arrayList.ToArray());
    }

    public static void HideFloatMenu(){
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("HideFloatMenu", arrayList.ToArray());
    }

    public static void SwitchAccount(){
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("SwitchAccount", arrayList.ToArray());
    }

    /// <summary>
    /// The four strings go to Java in the order roleId, roleName, serverId, serverName, and the
    /// Java side receives them by position.
    /// </summary>
    public static void CreateRole(string roleId, string roleName, string serverId, string serverName)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleId);
        arrayList.Add(roleName);
        arrayList.Add(serverId);
        arrayList.Add(serverName);
        innerCall("CreateRole", arrayList.ToArray());
    }

    public static void SelectRole(string roleId, string roleName, string serverId, string serverName, int level)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleId);
        arrayList.Add(roleName);
        arrayList.Add(serverId);
        arrayList.Add(serverName);
        // level is added as a boxed int, not a string, so the Java method must take an int in this
        // position. The same holds for LevelUpRole and ExitRole.
        arrayList.Add(level);
        innerCall("SelectRole", arrayList.ToArray());
    }

    public static void LevelUpRole(string roleId, string roleName, string serverId, string serverName, int level)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleId);
        arrayList.Add(roleName);
        arrayList.Add(serverId);
        arrayList.Add(serverName);
        arrayList.Add(level);
        innerCall("LevelUpRole", arrayList.ToArray());
    }

    public static void ExitRole(string roleId, string roleName, string serverId, string serverName, int level)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        arrayList.Add(roleId);
        arrayList.Add(roleName);
        arrayList.Add(serverId);
        arrayList.Add(serverName);
        arrayList.Add(level);
        innerCall("ExitRole", arrayList.ToArray());
    }

    public static void ExitGame()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("ExitGame", arrayList.ToArray());
    }

    public static void Logout(){//注销
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        innerCall("Logout", arrayList.ToArray());
    }

    public void LoginResult(string msg)
    {
            MessageHelper.ShowShortMessage(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_331"));
            // msg must be a JSON object holding a "uId" string. Session ID and platform user ID
            // both take that value, and the user name gets a "-5@" prefix, so a uId of "123"
            // yields "-5@123".
            var respJd = new JsonOrg.JsonObject(msg);
            var data = respJd.GetString("uId");
            MMSDKBrige.SessionID = data;
            MMSDKBrige.Platform_User_ID = data;
            MMSDKBrige.SDKUserName = "-5@" + data;
            MessageHelper.ShowShortMessage(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
            MonoSingleton<MMSDKBrige>.Instance.StateChange(true);
    }

    public void PayResult(string data)
    {
    }

    public void OnSwitchAccount(string msg)
    {
        // SDKUserName is emptied before the logout request is sent, and ShowSDKLogin sets the
        // login window to show the SDK login again.
        MMSDKBrige.SDKUserName = string.Empty;
        UIScripts.AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
        MonoSingleton<GameManager>.Instance.SendLogoutRequest();
        LoginWindowUI.ShowSDKLogin = true;
    }

    public void ExitGameMenu(string msg){
        Action onYes = delegate ()
        {
            if (GameManager.IsGameStart)
            {
                IxviVexDataLog.LogLoginOff(2, 0);
            }

            IxviVexBrige.OnEndPlay();
            // ExitRole runs before Application.Quit, so the call reaches the SDK while the app is
            // still alive. It reads the current hero and district, so both must be set when the
            // player confirms.
            ExitRole(User.Me.CurHero.HeroUUID, User.Me.CurHero.RoleName,
            DistrictManager.CurDistrict.DisId.ToString(), DistrictManager.CurDistrict.DisName,
            User.Me.CurHero.RoleLevel);
            Application.Quit();
        };
        // The action runs only if the player accepts the popup, and dismissing it leaves the game
        // running.
        MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash(new object[] { "content", LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_121"), "action_yes", onYes }));
    }

}

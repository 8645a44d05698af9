/*
 * Calls Java Login and Pay on the current activity for the Samsung SDK type and accepts its login
 * result without a server check. innerCall does nothing unless running on Android with MMSDKBrige
 * set to AndroidSDKType.Samsung, so both static calls are silent otherwise.
 */
using UnityEngine;
using System.Collections;

public class SamsungSDKBrige : MonoBehaviour {

    static void innerCall(string strFunction, object[] inParams)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.Samsung)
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

    public void LoginResult(string userId)
    {
        // SessionID is emptied so no value from an earlier login remains. The user name is "353@"
        // followed by the id, and StateChange(true) follows immediately.
        MMSDKBrige.SessionID = string.Empty;
        MMSDKBrige.Platform_User_ID = userId;
        MMSDKBrige.SDKUserName = "353@" + userId;
        MessageHelper.ShowShortMessage(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
        MMSDKBrige.Instance.StateChange(true);
    }
}

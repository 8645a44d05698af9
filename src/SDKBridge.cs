/*
 * Static gateway from Unity to Java methods on the current Android activity. Senders pass
 * parameters to methods named with a _FromUnity_ or _MiStatistics_ prefix, and getters read
 * device, channel and sign values back. Every sender acts only when running on Android, and the
 * _MiStatistics_ ones also require MMSDKBrige to select MiSDK; otherwise they do nothing. The
 * device getters return a default value when not on Android.
 */
using UnityEngine;
using System.Collections;
using quicksdk;

public class SDKBridge
{
    /// <summary>
    /// Looks up Unity's current activity through UnityPlayer on each call and invokes the named
    /// void Java method with inParams as its arguments. The using blocks release both Java
    /// references right after the call. It checks no platform itself, so every caller tests for
    /// Android first.
    /// </summary>
    static void innerCall(string strFunction, object[] inParams)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                currentActivity.Call(strFunction, inParams);
            }
        }
    }

    /// <summary>
    /// 设置消息接收者
    /// </summary>
    /// <param name="strObjName"></param>
    /// <param name="strMethodName"></param>
    public static void SetMessageReceiver(string strObjName, string strMethodName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {

            // Arguments are passed by position, object name first and method name second;
            // ArrayList.ToArray produces the object[] that innerCall forwards.
            ArrayList list = new ArrayList();
            list.Add(strObjName);
            list.Add(strMethodName);
            innerCall("_FromUnity_SetMessageReceiver", list.ToArray());
        }
    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="strParams"></param>
    public static void Login(string strParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ArrayList list = new ArrayList();
            list.Add(strParams);
            innerCall("_FromUnity_Login", list.ToArray());
        }
    }

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="strParams"></param>
    public static void Pay(string strParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ArrayList list = new ArrayList();
            list.Add(strParams);
            innerCall("_FromUnity_Pay", list.ToArray());
        }
    }

    /// <summary>
    /// 获得支付货币
    /// </summary>
    /// <param name="strParams"></param>
    public static void GetSimCardType(string strParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ArrayList list = new ArrayList();
            list.Add(strParams);
            innerCall("_FromUnity_GetSimCardType", list.ToArray());
        }
    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="strParams"></param>
    public static void OneKeyShare(string strParams)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            ArrayList list = new ArrayList();
            list.Add(strParams);
            innerCall("_FromUnity_OneKeyShare", list.ToArray());
        }
    }

    /// <summary>
    /// 登陆统计
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="level"></param>
    public static void MiStatistics_Login(string roleId, string level)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            // Each Mi statistics call sends a single argument, a JSON string; here it carries
            // RoleId and Level, such as {"RoleId":"r1","Level":"10"}.
            JsonOrg.JsonObject jsonObject = new JsonOrg.JsonObject();
            jsonObject.Put("RoleId", roleId);
            jsonObject.Put("Level", level);
            ArrayList list = new ArrayList();
            list.Add(jsonObject.ToString());
            innerCall("_MiStatistics_Login", list.ToArray());
        }
    }

    /// <summary>
    /// 注册统计
    /// </summary>
    /// <param name="roleId"></param>
    public static void MiStatistics_Register(string roleId)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            JsonOrg.JsonObject jsonObject = new JsonOrg.JsonObject();
            jsonObject.Put("RoleId", roleId);
            ArrayList list = new ArrayList();
            list.Add(jsonObject.ToString());
            innerCall("_MiStatistics_Register", list.ToArray());
        }
    }

    /// <summary>
    /// 付钱之前
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="level"></param>
    /// <param name="cent"></param>
    public static void MiStatistics_BeforeRecharge(string roleId, string level, string cent)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            // Before and after recharge send the same three keys, and Cent is passed through as
            // the given string with no conversion.
            JsonOrg.JsonObject jsonObject = new JsonOrg.JsonObject();
            jsonObject.Put("RoleId", roleId);
            jsonObject.Put("Level", level);
            jsonObject.Put("Cent", cent);
            ArrayList list = new ArrayList();
            list.Add(jsonObject.ToString());
            innerCall("_MiStatistics_BeforeRecharge", list.ToArray());
        }
    }

    /// <summary>
    /// 付钱之后
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="level"></param>
    /// <param name="cent"></param>
    public static void MiStatistics_AfterRecharge(string roleId, string level, string cent)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            JsonOrg.JsonObject jsonObject = new JsonOrg.JsonObject();
            jsonObject.Put("RoleId", roleId);
            jsonObject.Put("Level", level);
            jsonObject.Put("Cent", cent);
            ArrayList list = new ArrayList();
            list.Add(jsonObject.ToString());
            innerCall("_MiStatistics_AfterRecharge", list.ToArray());
        }
    }

    public static string GetDeviceIMEI()
    {
        string imei = string.Empty;
        if(Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The activity's getIMEI result is taken as is; off Android the empty string is
            // returned. The value is logged either way.
            imei = currentActivity.Call<string>("getIMEI");
        }
        Debug.Log("++++IMEI = " + imei);
        return imei;
    }

    public static string GetDeviceIDFA()
    {
        string idfa = string.Empty; ;
        
        Debug.Log("++++IDFA = " + idfa);
        return idfa;
    }

    public static string GetDeviceMAC()
    {
        string mac = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            mac = currentActivity.Call<string>("getMac");
        }
        Debug.Log("++++MAC = " + mac);
        return mac;
    }

    public static string GetDeviceSN()
    {
        string sn = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            sn = currentActivity.Call<string>("getSN");
            // A null or empty getSN result becomes the empty string, so this method never returns
            // null.
            if (string.IsNullOrEmpty(sn))
                sn = string.Empty;
        }
        Debug.Log("++++SN = " + sn);
        return sn;
    }

    /// <summary>
    /// 获得渠道编号
    /// </summary>
    /// <returns></returns>
    public static string GetChannelID()
    {
        // SplashSceneManager.channelName is the default, and QuickSDK's own channel name replaces
        // it on Android. This check reads SplashSceneManager.IsQuickSDK, not
        // MMSDKBrige.AndroidSdkType as the other methods do.
        string channelName = SplashSceneManager.channelName;	
        if (Application.platform == RuntimePlatform.Android && SplashSceneManager.IsQuickSDK)
        {
            
            #region New QuickSDK
            channelName = QuickSDK.getInstance().channelName();
            #endregion

        }

        return channelName;
    }

    /// <summary>
    /// 获得地区
    /// </summary>
    /// <returns></returns>
    public static string GetArea()
    {
        string area = "android";
        if (Application.platform == RuntimePlatform.Android)
        {
            // Only QuickSDK channel type 32 maps to "yyb"; every other Android case, including
            // other SDK types, gives "android". iPhone gives "IOS" in upper case, unlike
            // GetDeviceType's "ios", and any other platform keeps "android".
            if (MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.QuickSDK
                && QuickSDK.getInstance().channelType() == 32)
            {
                area = "yyb";
            }
            else
            {
                area = "android";
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            area = "IOS";
        return area;
    }

    /// <summary>
    /// 获得设备类型
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceType()
    {
        // Only the iPhone player changes the result; Android and every other platform, such as the
        // editor, return "android".
        string deviceType = "android";
        if (Application.platform == RuntimePlatform.Android)
            deviceType = "android";
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
            deviceType = "ios";
        return deviceType;
    }

    /// <summary>
    /// 获得Sign
    /// </summary>
    /// <returns></returns>
    public static string GetSign()
    {
        string signCode = "YOUR_SIGN_CODE";
        // The initial sign code is kept off Android and when MMSDKBrige reports
        // AndroidSDKType.None. Otherwise the activity's getSign result is used, with null or empty
        // turned into the empty string.
        if ((Application.platform == RuntimePlatform.Android) && MMSDKBrige.Instance.AndroidSdkType != MMSDKBrige.AndroidSDKType.None)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            signCode = currentActivity.Call<string>("getSign");
            if (string.IsNullOrEmpty(signCode))
                signCode = string.Empty;
        }
        Debug.Log("++++Sign = " + signCode);
        return signCode;
    }

}

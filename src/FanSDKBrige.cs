/*
 * Sends login and payment requests to the Android activity when MMSDKBrige's AndroidSdkType is
 * FanSDK, and handles login and Google Play payment results sent back as strings. A successful
 * login stores only the SDK user name before calling StateChange(true). A payment success caches
 * an order on ServerManager.
 */
using UnityEngine;
using System.Collections;
using FensaVel;
using IxdeZo;
using IxdeZo.Data;

public class FanSDKBrige : MonoBehaviour
{
    private static void innerCall(string strFunction, object[] inParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.FanSDK)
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

    public static void Login()
    {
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

    public void LoginSuccess(string uid)
    {
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_406"));
        // Only SDKUserName is set here, and SessionID and Platform_User_ID keep whatever values
        // they already had.
        MMSDKBrige.SDKUserName = uid;

        MonoSingleton<MMSDKBrige>.Instance.StateChange(true);
    }

    public void LoginFail(string msg)
    {
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_407"));
    }

    /// <summary>
    /// google play支付成功后返回标识位
    /// </summary>
    /// <param name="msg"></param>
    public void GooglePlayPaySuccess(string msg)
    {
        var respJd = new JsonOrg.JsonObject(msg);
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_408"));
        // msg must be JSON with a "cpOrderId" string. The new CachedOrder pairs that ID with the
        // SDK user name and the current hero UUID, and it replaces any order previously cached on
        // ServerManager.
        MonoSingleton<ServerManager>.Instance.CacheOrder = new CachedOrder(MMSDKBrige.SDKUserName, respJd.GetString("cpOrderId"), User.Me.CurHero.HeroUUID);

        Debug.LogError("发送queryOrder消息成功");
    }
}

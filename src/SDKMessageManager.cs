/*
 * Handles string messages for the Mi SDK. When MiSDK is selected, Start registers this object and
 * its SDKMessageReceiver method through SDKBridge, and each message is dispatched by its JSON
 * ReturnType field. A successful login sets MMSDKBrige's user name and advances its state, a
 * successful payment caches an order on ServerManager, and failures only show messages.
 */
using UnityEngine;
using JsonOrg;
using IxdeZo;

public class SDKMessageManager : MonoBehaviour
{
    static SDKMessageManager instance;

    float timer;
    public static SDKMessageManager SharedInstance
    {
        get
        {
            // The first access finds the scene object named "SDKMessageManager" and caches its
            // component; this is the same name registered in Start.
            if(instance == null)
            {
                instance =  GameObject.Find("SDKMessageManager").GetComponent<SDKMessageManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// 标志是否尝试sdk登录
    /// </summary>
    public bool IsTryingSDKLogin
    {
        get;
        set;
    }

    void Start()
    {
        if(MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
            SDKBridge.SetMessageReceiver("SDKMessageManager", "SDKMessageReceiver");
        timer = 0;
    }

    public void SDKMessageReceiver(string message)
    {
        JsonObject jsonObject = new JsonObject(message);
        // ReturnType values not listed here fall through the switch and are ignored.
        switch (jsonObject.GetString("ReturnType"))
        {
            case "Login":
                bool wasSccess = jsonObject.GetBoolean("Success");
                if (wasSccess)
                {
                    IsTryingSDKLogin = false;
                    timer = 0;
                    // AccountUID is read as a long and appended to "mi", so uid 123 gives "mi123".
                    MMSDKBrige.SDKUserName = "mi" + jsonObject.GetLong("AccountUID");
                    MMSDKBrige.Instance.StateChange(true);
                }
                else
                {
                    IsTryingSDKLogin = false;
                    string error = jsonObject.GetString("ErrorDesc");
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_424") + error);
                }
                break;
            case "Pay":
                Debug.Log("获得支付返回值");
                bool paySuccess = jsonObject.GetBoolean("Success");
                if (paySuccess)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_408"));
                    // The cached order pairs the SDK user name and the returned cpOrderId with the
                    // current hero's UUID, so User.Me.CurHero must be set when this message
                    // arrives.
                    ServerManager.Instance.CacheOrder = new CachedOrder(MMSDKBrige.SDKUserName,
                        jsonObject.GetString("cpOrderId"),
                        User.Me.CurHero.HeroUUID);
                    Debug.LogError("发送queryOrder消息成功");
                }
                break;
            case "OneKeyShare":
                bool shareSuccess = jsonObject.GetBoolean("Success");
                if (shareSuccess)
                {
                }
                break;
        }
    }

}

/*
 * Routes the game's login, logout and in-app purchase requests to whichever third-party SDK the
 * IOSSdkType or AndroidSdkType fields select. Login either calls the chosen SDK directly or, for
 * the WeChatAndQQ iOS setting, saves or restores an account token in PlayerPrefs and announces the
 * outcome through StateChange. A purchase takes two steps: Purchase sends role, server and product
 * details to the game server under an SDK-specific event name, and OnServerMessage, subscribed in
 * InitializeSDK during Awake, passes the reply to a Handle…GetOrderID method that packs the order
 * into that SDK's payment format. Most purchase paths share the isPaying flag across both steps,
 * so a second request is refused while one is pending. Test methods at the end call login and two
 * server endpoints directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;
using IxdeZo.Data;
using LitJson;
using quicksdk;
using System.Linq;
using System.IO;
using FensaVel.UI;
using IxdeZo;
using Debug = UnityEngine.Debug;
using FensaVel;
using UnityEngine.UI;
using BestHTTP;
using UI.UIScripts;

/// <summary>
/// Single scene component that holds the SDK choice, the logged-in account name and the
/// pending-purchase flag; the static fields are shared process-wide, while the instance fields
/// belong to the component in the scene.
/// </summary>
public class MMSDKBrige : MonoSingleton<MMSDKBrige>
{
    /// <summary>
    /// Only U8 has an explicit value; the members after it count up from there, so MiSDK is 11,
    /// QuickSDK 12 and Ewan 20, while None stays 0. Unity stores the inspector choice of
    /// AndroidSdkType by this integer, so inserting or reordering members changes which SDK an
    /// existing scene selects.
    /// </summary>
    public enum AndroidSDKType
    {
        None,
        U8 = 10,
        MiSDK,
        QuickSDK,
        FanSDK,
        IxviVex,
        LinYou,
        YueWen,
        Samsung,//三星
        Sanxiang,//三祥
        BrateZo,
		Ewan,//亿玩
    }

    /// <summary>
    /// Values run from None = 0 to IxviVex = 3; as with AndroidSDKType, the serialized IOSSdkType
    /// field keeps the integer, so member order matters.
    /// </summary>
    public enum IOSSDKType
    {
        None,
        HeyiJoy,
        WeChatAndQQ,
        IxviVex,
    }

    /// <summary>
    /// The integer values are persisted: AuthCallBack and VisitorLogin write 0 (Guest), 1 (QQ) or 2
    /// (WeChat) under the "loginType" PlayerPrefs key, and SDKLogin casts that integer back to this
    /// enum, so the first three members must keep their positions.
    /// </summary>
    public enum SDKLoginType
    {
        Guest,
        QQ,
        WeChat,
        XiaoMi,
        QuickSDk,
        IxviVexSDK,
        FanSDK,
        LinYouSDK,
        YueWenSDK,
        SamsungSDK,
        SanxiangSDK,
        BrateZoSDK,
    }

    /// <summary>
    /// Static and shared by all code. SDKLogin and the social login methods overwrite it each time
    /// a login path is chosen; it keeps this default until one of them runs.
    /// </summary>
    public static SDKLoginType LoginType = SDKLoginType.IxviVexSDK;

    /// <summary>
    /// Picks the iOS branch in SDKLogin and Purchase; with None, SDKLogin does nothing on an
    /// iPhone.
    /// </summary>
    public IOSSDKType IOSSdkType = IOSSDKType.None;

    /// <summary>
    /// Picks the Android branch in InitializeSDK, SDKLogin, Purchase and LogoutCharacter; the
    /// initializer only applies until the inspector value is loaded.
    /// </summary>
    public AndroidSDKType AndroidSdkType = AndroidSDKType.QuickSDK;

    /// <summary>
    /// Account identifier of whoever logged in through any path here. Purchase sends it as
    /// "userID". It is set by AuthCallBack, VisitorLogin, GameCenterLoginResult, LoginResult, the
    /// U8 callbacks and TestSDKLogin, and WechatLogout and OnU8SDKLogout reset it to empty.
    /// </summary>
    public static string SDKUserName = string.Empty;

    /// <summary>
    /// Read here only by the Sanxiang and Ewan purchase requests, which send it as "sessionId"; no
    /// method in this class assigns it.
    /// </summary>
    public static string SessionID = string.Empty;

    /// <summary>
    /// Sent as "uId" only by the Sanxiang and Ewan purchase requests; no method in this class
    /// assigns it.
    /// </summary>
    public static string Platform_User_ID = string.Empty;

    #region 是不是在支付过程中,防止用户重复支付
    /// <summary>
    /// Set to true by the guarded Purchase branches just before the order request is sent. It is
    /// cleared when OnServerMessage gets a failed order reply, and on success inside the matching
    /// handler. The HeyiJoy, U8 and MiSDK paths neither check nor set it.
    /// </summary>
    private bool isPaying = false;

    #endregion

    public bool CanLogin;

    /// <summary>
    /// HideInInspector keeps these public iOS order fields out of the Inspector; other code can
    /// still read and write them.
    /// </summary>
    [HideInInspector]
    public string CurIOSOrderID;

    [HideInInspector]
    public string CurIOSProductID;

    [HideInInspector]
    public int CurIOSOrderPrice;

    //Product_ID的前面部分，跟CONFIG的androidIAPID相加就是SDK的完整ID
    private string ProductID_60gem = "com.baozoudungeons.cn.do60";
    private string ProductID_300gem = "com.baozoudungeons.cn.do300";
    private string ProductID_680gem = "com.baozoudungeons.cn.680";
    private string ProductID_1980gem = "com.baozoudungeons.cn.do1980";
    private string ProductID_3280gem = "com.baozoudungeons.cn.do3280";
    private string ProductID_6480gem = "com.baozoudungeons.cn.do6480";
    private string ProductID_monthCard = "com.baozoudungeons.cn.pack1";
    private string ProductID_lifelongCard = "com.baozoudungeons.cn.pack2";

    #region iOS Plugin Functions
    /// <summary>
    /// "__Internal" binds these externs to native symbols linked into the iOS player, so each one
    /// may only be called in an iOS build.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _InitializeSDK();

    [DllImport("__Internal")]
    private static extern void _Login();

    [DllImport("__Internal")]
    private static extern void _ShowUserCenter();

    [DllImport("__Internal")]
    private static extern void _SwitchUser();

    /// <summary>
    /// Passes the store product id and the order id straight to the native side; the HeyiJoy branch
    /// of Purchase uses this without asking the server for an order first.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _Purchase(string productId, string orderId);

    #endregion

    #region SDK Object Events
    /// <summary>
    /// Running InitializeSDK in Awake subscribes the server message handler before any Start method
    /// can trigger a login or purchase.
    /// </summary>
    void Awake()
    {
        InitializeSDK();
        if (Application.platform == RuntimePlatform.IPhonePlayer && IOSSdkType == IOSSDKType.IxviVex)
        {
            this.RequestProducts();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    #endregion


    /// <summary>
    /// SDK初始化
    /// </summary>
    public void InitializeSDK()
    {
        // Every order-id, account-verify and order-query reply arrives through this handler.
        // Because it is added with +=, calling InitializeSDK a second time would subscribe it
        // twice and make each reply run twice.
        ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
        // On an iPhone with an SDK selected, nothing is set up here. On Android only U8 needs
        // extra setup, where InitializeU8SDK wires the login and logout callbacks.
        if (Application.platform == RuntimePlatform.IPhonePlayer && IOSSdkType != IOSSDKType.None)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            switch (AndroidSdkType)
            {
                case AndroidSDKType.U8:
                    this.InitializeU8SDK();
                    break;
            }
        }
       
    }

    /// <summary>
    /// 显示用户中心界面
    /// </summary>
    public void ShowUserCenter()
    {
        // Native call with no platform check, so callers must be on iOS.
        _ShowUserCenter();
    }

    /// <summary>
    /// 切换用户
    /// </summary>
    public void SwithUser()
    {
        // Native call with no platform check; it has the same iOS-only precondition as
        // ShowUserCenter.
        _SwitchUser();
    }

    /// <summary>
    /// 调用SDK打开登陆窗口
    /// </summary>
    public void SDKLogin()
    {
        #region IOS平台原生SDK登陆
        // On an iPhone the branch runs only when an iOS SDK is selected. Otherwise control falls
        // to the Android test, and on any other platform no login is attempted.
        if (Application.platform == RuntimePlatform.IPhonePlayer && IOSSdkType != IOSSDKType.None)
        {
            switch (IOSSdkType)
            {
                case IOSSDKType.HeyiJoy:
                    _Login();
                    break;
                case IOSSDKType.WeChatAndQQ:
                    // Silent re-login: a saved "userToken" restores the account without any UI.
                    // For example, a stored loginType of 2 casts back to SDKLoginType.WeChat. With
                    // no saved token nothing happens here, and NeedWechatLoginButton then reports
                    // that the UI must offer WeChatLogin, QQLogin or VisitorLogin.
                    if (PlayerPrefs.HasKey("userToken"))
                    {
                        LoginType = (SDKLoginType)PlayerPrefs.GetInt("loginType", 0);
                        SDKUserName = PlayerPrefs.GetString("userToken");
                        StateChange(true);
                    }
                    break;
                // LoginType is set before the bridge call, so it already names this SDK by the
                // time any login result is processed.
                case IOSSDKType.IxviVex:
                    LoginType = SDKLoginType.IxviVexSDK;
                    IxviVexBrige.Login();
                    break;
            }
        }
        #endregion
        #region 和平台SDK登陆
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Each Android case records the matching SDKLoginType and then asks that SDK to open
            // its own login; the login result is not returned here.
            switch (AndroidSdkType)
            {
                case AndroidSDKType.U8:
                    Debug.Log("U8SDK Login");
                    U8SDKInterface.Instance.Login();
                    break;
                case AndroidSDKType.MiSDK:
                    LoginType = SDKLoginType.XiaoMi;
                    // The IsTryingSDKLogin flag keeps a second SDKBridge.Login from starting while
                    // one is in progress. This method only sets the flag, right after starting the
                    // login.
                    if (SDKMessageManager.SharedInstance.IsTryingSDKLogin)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_409"));
                    }
                    else
                    {
                        SDKBridge.Login(string.Empty);
                        SDKMessageManager.SharedInstance.IsTryingSDKLogin = true;
                    }
                    
                    break;
                case AndroidSDKType.QuickSDK:
                    Debug.Log("QuickSDK Login");
                    LoginType = SDKLoginType.QuickSDk;
                    QuickSDK.getInstance().login();
                    break;
                case AndroidSDKType.IxviVex:
                    LoginType = SDKLoginType.IxviVexSDK;
                    IxviVexBrige.Login();
                    break;
                case AndroidSDKType.FanSDK:
                    LoginType = SDKLoginType.FanSDK;
                    FanSDKBrige.Login();
                    break;
                case AndroidSDKType.LinYou:
                    LoginType = SDKLoginType.LinYouSDK;
                    LinYouSDKBrige.Login();
                    break;
                case AndroidSDKType.YueWen:
                    LoginType = SDKLoginType.YueWenSDK;
                    YueWenSDKBrige.Login();
                    break;
                case AndroidSDKType.Samsung:
                    LoginType = SDKLoginType.SamsungSDK;
                    SamsungSDKBrige.Login();
                    break;
                case AndroidSDKType.Sanxiang:
                    LoginType = SDKLoginType.SanxiangSDK;
                    SanxiangSDK.Login();
                    break;
                case AndroidSDKType.BrateZo:
                    LoginType = SDKLoginType.BrateZoSDK;
                    BrateZoSDKBrige.Login();
                    break;
                // This case calls EwanBrige.Login but leaves LoginType at whatever value it
                // already had.
                case AndroidSDKType.Ewan:
                    EwanBrige.Login();
                    break;
            }
        }
        #endregion
    }



    /// <summary>
    /// 调用SDK支付接口
    /// </summary>
    public void Purchase(string productId, string orderId, string productName, string productDesc, int price)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Fresh objects are built on each call. The extension object is serialized to a string
            // with ToJson before it is stored, so the server receives nested JSON as text, and the
            // handlers pass that text back to the SDK as cpUserInfo or extrasParams.
            JsonData jsonData = new JsonData();
            JsonData extension = new JsonData();
            switch (IOSSdkType)
            {
                case IOSSDKType.HeyiJoy:
                    _Purchase(productId, orderId);
                    break;
                case IOSSDKType.WeChatAndQQ:
                    // A second tap while an order request is pending shows a message and returns
                    // before anything is sent; the flag is set before sending so that a repeat tap
                    // during the round trip is also refused.
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    // Role and server fields come from User.Me.CurHero and
                    // DistrictManager.CurDistrict, so a hero and a district must be loaded before
                    // Purchase is called.
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    // The event name is passed twice, and OnServerMessage compares the reply's
                    // event name with the same literal, so the strings here and there must stay
                    // identical.
                    ServerManager.Instance.Send("getIOSOrderID", jsonData, "getIOSOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case IOSSDKType.IxviVex:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    // iOS and Android IxviVex share this event name; HandleIxviVexGetOrderID
                    // branches on the platform to tell them apart.
                    ServerManager.Instance.Send("getIxviVexOrderID", jsonData, "getIxviVexOrderID");
                    Debug.Log("send get orderId request");
                    break;
            }

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            JsonData jsonData = new JsonData();
            JsonData extension = new JsonData();
            switch (AndroidSdkType)
            {
                // The U8 and MiSDK branches send a fixed serverID of "1" and a localized server
                // name instead of the current district, and they skip the isPaying guard.
                case AndroidSDKType.U8:
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = "1";
                    jsonData["serverName"] = LocalizationHelper.FormatString("LOCAL_TEXT_CS_411");
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getOrderID", jsonData, "getOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.MiSDK:
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = "1";
                    jsonData["serverName"] = LocalizationHelper.FormatString("LOCAL_TEXT_CS_411");
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    // The reply goes to HandleMiGetOrderID, which builds the SDKBridge payment
                    // payload.
                    ServerManager.Instance.Send("getMiOrderID", jsonData, "getMiOrderID");
                    break;
                case AndroidSDKType.QuickSDK:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getQuickSDKOrderID", jsonData, "getQuickSDKOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.IxviVex:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getIxviVexOrderID", jsonData, "getIxviVexOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.LinYou:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getLinYouOrderID", jsonData, "getLinYouOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.YueWen:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getYueWenOrderID", jsonData, "getYueWenOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.Samsung:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getSamsungOrderID", jsonData, "getSamsungOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.Sanxiang:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    // Sanxiang and Ewan also send the static Platform_User_ID and SessionID under
                    // "uId" and "sessionId", ahead of the fields shared with the other branches.
                    jsonData["uId"] = MMSDKBrige.Platform_User_ID;
                    jsonData["sessionId"] = MMSDKBrige.SessionID;
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getSanxiangOrderID", jsonData, "getSanxiangOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.Ewan:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["uId"] = MMSDKBrige.Platform_User_ID;
                    jsonData["sessionId"] = MMSDKBrige.SessionID;
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getEwanOrderID", jsonData, "getEwanOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.FanSDK:
                    if (isPaying)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_410"));
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    ServerManager.Instance.Send("getFanSDKOrderID", jsonData, "getFanSDKOrderID");
                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.BrateZo:
                    if (isPaying)
                    {
                        // This branch shows a literal string rather than a localization key, so
                        // the text does not change with the game's language setting.
                        MessageHelper.ShowShortMessage("支付請求已經發送，請稍候");
                        return;
                    }
                    else
                    {
                        isPaying = true;
                    }
                    jsonData["userID"] = SDKUserName;
                    jsonData["productID"] = productId;
                    jsonData["productName"] = productName;
                    jsonData["productDesc"] = productDesc;
                    jsonData["money"] = price;
                    jsonData["roleID"] = User.Me.CurHero.HeroUUID;
                    jsonData["roleName"] = User.Me.CurHero.UserHeroName;
                    jsonData["serverID"] = IxdeZo.Data.DistrictManager.CurDistrict.DisId;
                    jsonData["serverName"] = IxdeZo.Data.DistrictManager.CurDistrict.DisName;
                    extension["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    jsonData["extension"] = extension.ToJson();
                    // The event name is spelled "Bratezo" here, not "BrateZo", and the check in
                    // OnServerMessage uses this same spelling.
                    ServerManager.Instance.Send("getBratezoOrderID", jsonData, "getBratezoOrderID");
                    Debug.Log("send get orderId request");
                    break;

            }
        }
    }

    /// <summary>
    /// Builds a new snapshot on every get from the current hero, district, privilege level and
    /// registration time, converting numbers to strings. HandleQuickSDKGetOrderID passes it to
    /// QuickSDK.pay. Gender, party and profession id fields are fixed literals and do not follow
    /// the hero.
    /// </summary>
    public GameRoleInfo GameRoleInfo
    {
        get
        {
            GameRoleInfo gameRoleInfo = new GameRoleInfo
            {
                gameRoleBalance = User.Me.CurHero.Diamond.ToString(),        //角色余额
                gameRoleID = User.Me.CurHero.HeroUUID,          //角色ID
                gameRoleLevel = User.Me.CurHero.CurLevel.ToString(),        //角色等级
                gameRoleName = User.Me.CurHero.UserHeroName,      //角色名称
                partyName = string.Empty,        //帮派名称
                serverID = IxdeZo.Data.DistrictManager.CurDistrict.DisId.ToString(),           //服务器ID
                serverName = IxdeZo.Data.DistrictManager.CurDistrict.DisName,       //服务器名称
                vipLevel = PrivilegeManager.Instance.UserPrivilege.ToString(),              //vip等级
                roleCreateTime = TimeHelper.DateTimeToTimeStamp(HappySevenDayManager.Instance.RegisterTime),     //角色创建时间
                gameRoleGender = "男",     //性别
                gameRolePower = User.Me.CurHero.TotalPower.ToString(),       //角色战力
                partyId = "1100",          //帮派ID
                professionId = "1",					    //职业ID
                profession = User.Me.CurHero.HeroType.ToString(),        //职业名称
                partyRoleId = "1",				        //角色在帮派中ID
                partyRoleName = "帮主",			        //角色在帮派中名称
                friendlist = "无"
            };
            return gameRoleInfo;
        }
    }

    #region WeChatAndQQ Login

    /// <summary>
    /// A status code of 200 means the platform granted authorization. The loop looks for the "uid"
    /// entry, and only that entry stores the account, persists it and calls StateChange(true);
    /// because dictionary keys are unique, this happens at most once. If the platform returns no
    /// "uid", the method only logs the pairs, so no success or failure event is raised. Any other
    /// status code logs the pairs, raises StateChange(false) and shows a message.
    /// </summary>
    public void AuthCallBack(USharePlatform platform, int stCode, Dictionary<string, string> message)
    {
        if (stCode == 200) //200 授权成功
        {
            Debug.Log("xxxxxx message=" + message.Count);
            string s = "success";
            foreach (KeyValuePair<string, string> keyValuePair in message)
            {
                string key = keyValuePair.Key; //授权返回平台中的用户相关信息
                string value = keyValuePair.Value;
                s += ("   " + key + ":" + value);
                if (
                    keyValuePair.Key.Equals("uid")
                    )//获取第三方平台登录得到的用户唯一 id
                {
                    SDKUserName = keyValuePair.Value;
                    PlayerPrefs.SetString("userToken", SDKUserName);
                    switch (platform)
                    {
                        case USharePlatform.QQ:
                            // 1 and 2 match SDKLoginType.QQ and SDKLoginType.WeChat, which
                            // SDKLogin restores by casting this stored integer.
                            PlayerPrefs.SetInt("loginType", 1);
                            break;
                        case USharePlatform.WEIXIN:
                            PlayerPrefs.SetInt("loginType", 2);
                            break;
                    }
                    StateChange(true);
                    Debug.Log("SDKUserName = " + SDKUserName);
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_412"));
                }
            }
            Debug.Log(s);
        }
        else
        {
            string s = "fail=";
            foreach (KeyValuePair<string, string> keyValuePair in message)
            {
                string key = keyValuePair.Key;
                string value = keyValuePair.Value;
                s += ("   " + key + ":" + value);
            }
            Debug.Log(s);
            StateChange(false);
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_413"));
        }
    }



    /// <summary>
    /// Returns true only for the WeChatAndQQ iOS setting with no saved token, which is the case
    /// where SDKLogin cannot log in silently and a login button is needed.
    /// </summary>
    public bool NeedWechatLoginButton()
    {
        if (IOSSdkType != IOSSDKType.WeChatAndQQ) return false;
        if (PlayerPrefs.HasKey("userToken")) return false;
        return true;
    }

    /// <summary>
    /// Authorization runs asynchronously, and AuthCallBack persists the result; LoginType is only
    /// recorded here and is not read by that callback.
    /// </summary>
    public void WeChatLogin()
    {
        Social.Authorize(USharePlatform.WEIXIN, AuthCallBack);
        LoginType = SDKLoginType.WeChat;
    }
    public void QQLogin()
    {
        Social.Authorize(USharePlatform.QQ, AuthCallBack);
        LoginType = SDKLoginType.QQ;
    }

    /// <summary>
    /// The device's unique identifier serves as the account name. Saving it with loginType 0
    /// (Guest) lets the next SDKLogin on iOS WeChatAndQQ log in silently as the same visitor.
    /// </summary>
    public void VisitorLogin()
    {
        LoginType = SDKLoginType.Guest;
        SDKUserName = SystemInfo.deviceUniqueIdentifier;
        PlayerPrefs.SetString("userToken", SDKUserName);
        PlayerPrefs.SetInt("loginType", 0);
        StateChange(true);
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_412"));
    }

    /// <summary>
    /// On success this stores the local user's name as the token but writes no "loginType", so a
    /// later silent login restores whatever type was saved before, or Guest. A failed result does
    /// nothing.
    /// </summary>
    private void GameCenterLoginResult(bool isSuccess)
    {
        if (isSuccess)
        {
            SDKUserName = UnityEngine.Social.localUser.userName;
            PlayerPrefs.SetString("userToken", SDKUserName);
            StateChange(true);
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_412"));
        }
    }

    /// <summary>
    /// Only "userToken" is deleted and "loginType" is kept. Without the token,
    /// NeedWechatLoginButton returns true again and SDKLogin no longer logs in silently.
    /// </summary>
    public void WechatLogout()
    {
        SDKUserName = string.Empty;
        PlayerPrefs.DeleteKey("userToken");
        StateChange(false);
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_414"));
    }

    #endregion

    private void LoginResult(string result)
    {
        SDKUserName = result;
    }

    /// <summary>
    /// Plays a 0.3-second fade and asks the game server to log out.
    /// </summary>
    private void Logout()
    {
        AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
        GameManager.Instance.SendLogoutRequest();
    }

    /// <summary>
    /// On Android with QuickSDK or LinYou and sdkLogout left true, only the SDK's own logout is
    /// called; no server logout request is sent from here. Every other combination sends the server
    /// logout request directly. For example, LinYou with sdkLogout false, or any iOS call, goes
    /// straight to SendLogoutRequest.
    /// </summary>
    public void LogoutCharacter(bool sdkLogout = true)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (AndroidSdkType == AndroidSDKType.QuickSDK || AndroidSdkType == AndroidSDKType.LinYou)
            {
                if (sdkLogout)
                {
                    switch (AndroidSdkType)
                    {
                        case AndroidSDKType.QuickSDK:
                            QuickSDK.getInstance().logout();
                            break;
                        case AndroidSDKType.LinYou:
                            LinYouSDKBrige.Logout();
                            break;
                    }
                }
                else
                {
                    GameManager.Instance.SendLogoutRequest();
                }
            }
            else
            {
                GameManager.Instance.SendLogoutRequest();
            }
        }
        else
        {
            GameManager.Instance.SendLogoutRequest();
        }
    }

    /// <summary>
    /// Forwards the SDK's raw payment result string unchanged to SDKPayMentManager.
    /// </summary>
    private void PurchaseResult(string result)
    {
        Singleton<SDKPayMentManager>.Instance.GetMsgFromSDK(result);
    }

    #region 平台SDK

    /// <summary>
    /// The callbacks are assigned with =, not +=, so any handlers set earlier are replaced, and
    /// only these two run after U8 login and logout.
    /// </summary>
    public void InitializeU8SDK()
    {
        U8SDKCallback.InitCallback();
        U8SDKInterface.Instance.OnLoginSuc = ((result) => OnU8SDKLoginSuc(result));
        U8SDKInterface.Instance.OnLogout = () => OnU8SDKLogout();
    }

    private void OnU8SDKLoginSuc(U8LoginResult result)
    {
        // A failed U8 login shows a message and stops before anything is stored or sent to the
        // server.
        if (!result.isSuc)
        {
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_415"));
            return;
        }
        // On an account switch the current server session is logged out before the new user id is
        // stored. A first login instead opens the SDK account center when the SDK supports it.
        if (result.isSwitchAccount)
        {
            GameManager.Instance.SendLogoutRequest();
            SDKUserName = result.userID;
        }
        else
        {
            SDKUserName = result.userID;
            if (U8SDKInterface.Instance.IsSupportAccountCenter())
            {
                U8SDKInterface.Instance.ShowAccountCenter();
            }
        }
        // Both login paths then send the SDK's user id, SDK user id and token to the server. The
        // "verifyAccount" branch of OnServerMessage only shows a success or failure message for
        // the reply.
        JsonData jsonData = new JsonData();
        jsonData["userID"] = result.userID;
        jsonData["sdkUserID"] = result.sdkUserID;
        jsonData["token"] = result.token;
        ServerManager.Instance.Send("verifyAccount", jsonData, "verifyAccount");
    }

    private void OnU8SDKLogout()
    {
        // Clears the stored account before the server logout, so a later purchase cannot send the
        // old user id.
        SDKUserName = string.Empty;
        GameManager.Instance.SendLogoutRequest();
    }

    #endregion

    #region SDK逻辑

    public void StateChange(bool isSuccess)
    {
        // Broadcasts "SdkStateChange" on the "Data" channel with an isSuccess entry; this is how
        // every login path here reports its outcome.
        MessageManager.Instance.CastEvent("Data", "SdkStateChange", MMUIHelper.Hash(new object[] { "isSuccess", isSuccess }));
    }

    /// <summary>
    /// A chain of independent if blocks; the event names are distinct, so each reply matches at
    /// most one block. Each block casts data["isSuccess"] to bool, so the reply must carry that key
    /// as a JSON boolean. A failed order reply clears isPaying so the player can buy again; the
    /// getOrderID and getMiOrderID blocks leave it alone because their Purchase branches never set
    /// it.
    /// </summary>
    public void OnServerMessage(string eventName, JsonData data)
    {
        if (eventName == "getOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleU8GetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
            }
        }
        if (eventName == "getMiOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleMiGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
            }
        }
        if (eventName == "getIOSOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleIOSGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }
        if (eventName == "getQuickSDKOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleQuickSDKGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }

        if (eventName == "getIxviVexOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleIxviVexGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }
        if (eventName == "getLinYouOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleLinYouGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }

        //悦闻SDK获取订单信息成功回调信息
        if (eventName == "getYueWenOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleYueWenGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }

        //三星SDK获取订单信息成功回调信息
        if (eventName == "getSamsungOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleGetSamsungOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }

        //三祥SDK获取订单信息成功回调信息
        if (eventName == "getSanxiangOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleGetSanxiangOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }
        //Ewan获取订单ID成功回调信息GetEwanOrderID
        if (eventName == "getEwanOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleGetEwanOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }

        //番SDK获取订单信息成功回调信息
        if (eventName == "getFanSDKOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleFanSDKGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_416"));
                isPaying = false;
            }
        }

        //Bratezo SDK获取订单信息成功回调信息
        if (eventName == "getBratezoOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleBratezoGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage("獲取訂單失敗");
                isPaying = false;
            }
        }

        if (eventName == "verifyAccount")
        {
            if ((bool)data["isSuccess"])
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_417"));
            }
        }
        if (eventName == "verifyQuickSDKAccount")
        {
            if ((bool)data["isSuccess"])
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
            }
            else
            {
                // When QuickSDK account verification fails, the popup's confirm action quits the
                // application.
                Action onCallBack = () =>
                {
                    Application.Quit();
                };
                MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(new object[] { "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"), "action_confirm", onCallBack }));
            }
        }
        // The three order-query replies are handled the same way. On success the cached order is
        // dropped from ServerManager and from PlayerPrefs under the hero UUID plus "_CachedOrder";
        // for a hero "abc" the key is "abc_CachedOrder". On failure both copies remain.
        if (eventName == "queryOrder")
        {
            if ((bool)data["isSuccess"])
            {
                ServerManager.Instance.CacheOrder = null;
                PlayerPrefs.DeleteKey(User.Me.CurHero.HeroUUID + "_CachedOrder");
            }
        }

        if (eventName == "queryIOSOrder")
        {
            if ((bool)data["isSuccess"])
            {
                ServerManager.Instance.CacheOrder = null;
                PlayerPrefs.DeleteKey(User.Me.CurHero.HeroUUID + "_CachedOrder");
            }
        }
        if (eventName == "queryGooglePlayOrder")
        {
            if ((bool)data["isSuccess"])
            {
                ServerManager.Instance.CacheOrder = null;
                PlayerPrefs.DeleteKey(User.Me.CurHero.HeroUUID + "_CachedOrder");
            }
        }
    }

    /// <summary>
    /// Stores the verified user id, opens the U8 account center if it is supported, and shows the
    /// success message.
    /// </summary>
    private void HandleU8VerifyAccount(JsonData _data)
    {
        SDKUserName = _data["userID"].ToString();
        if (U8SDKInterface.Instance.IsSupportAccountCenter())
        {
            U8SDKInterface.Instance.ShowAccountCenter();
        }
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
    }

    /// <summary>
    /// The server echoes the order fields back, including orderID, extension, productID,
    /// productName, notifyUrl, money and serverID, and the local hero's name and UUID are added.
    /// isPaying is cleared before the SDK payment opens, so the guard covers only the server round
    /// trip.
    /// </summary>
    private void HandleGetSamsungOrderID(JsonData _data)
    {
        JsonOrg.JsonObject json = new JsonOrg.JsonObject();
        json.Put("orderId", _data["orderID"].ToString());
        json.Put("cpUserInfo", _data["extension"].ToString());
        json.Put("productId", _data["productID"].ToString());
        json.Put("productName", _data["productName"].ToString());
        json.Put("notifyUrl", _data["notifyUrl"].ToString());
        json.Put("userName", User.Me.CurHero.UserHeroName);
        json.Put("userId", User.Me.CurHero.HeroUUID);
        // The int cast needs "money" to be a JSON integer; LitJson rejects a string or a
        // floating-point value here.
        json.Put("price", (int)_data["money"]);
        json.Put("serverID", _data["serverID"].ToString());
        var str = json.ToString();
        isPaying = false;
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_418"));
        SamsungSDKBrige.Pay(str);
    }

    /// <summary>
    /// Same payload as the Samsung handler plus the server's "data" field; that field is also
    /// written with LogError so it shows up in error-filtered logs.
    /// </summary>
    private void HandleGetSanxiangOrderID(JsonData _data)
    {
        JsonOrg.JsonObject json = new JsonOrg.JsonObject();
        json.Put("orderId", _data["orderID"].ToString());
        json.Put("cpUserInfo", _data["extension"].ToString());
        json.Put("productId", _data["productID"].ToString());
        json.Put("productName", _data["productName"].ToString());
        json.Put("notifyUrl", _data["notifyUrl"].ToString());
        json.Put("userName", User.Me.CurHero.UserHeroName);
        json.Put("userId", User.Me.CurHero.HeroUUID);
        json.Put("price", (int)_data["money"]);
        json.Put("data", _data["data"].ToString());
        json.Put("serverID", _data["serverID"].ToString());
        var str = json.ToString();
        isPaying = false;
        Debug.LogError("return data :" + _data["data"].ToString());
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_418"));
        SanxiangSDK.Pay(str);
    }

    /// <summary>
    /// Builds the same payload as the Sanxiang handler, including "data", and hands it to
    /// EwanBrige.Pay.
    /// </summary>
    private void HandleGetEwanOrderID(JsonData _data)
    {
        JsonOrg.JsonObject json = new JsonOrg.JsonObject();
        json.Put("orderId", _data["orderID"].ToString());
        json.Put("cpUserInfo", _data["extension"].ToString());
        json.Put("productId", _data["productID"].ToString());
        json.Put("productName", _data["productName"].ToString());
        json.Put("notifyUrl", _data["notifyUrl"].ToString());
        json.Put("userName", User.Me.CurHero.UserHeroName);
        json.Put("userId", User.Me.CurHero.HeroUUID);
        json.Put("price", (int)_data["money"]);
        json.Put("data", _data["data"].ToString());
        json.Put("serverID", _data["serverID"].ToString());
        var str = json.ToString();
        isPaying = false;
        Debug.LogError("return data :" + _data["data"].ToString());
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_418"));
        EwanBrige.Pay(str);
    }


    /// <summary>
    /// Fills U8's typed parameter object instead of a JSON string. buyNum is always 1, and vip is
    /// "v" followed by the privilege level, so level 3 gives "v3". This path never touches
    /// isPaying.
    /// </summary>
    private void HandleU8GetOrderID(JsonData _data)
    {
        U8PayParams payParams = new U8PayParams();
        payParams.productId = _data["productID"].ToString();
        payParams.productName = _data["productName"].ToString();
        payParams.productDesc = _data["productDesc"].ToString();
        payParams.price = (int)_data["money"];
        payParams.buyNum = 1;
        payParams.coinNum = 300;
        payParams.serverId = _data["serverID"].ToString();
        payParams.serverName = _data["serverName"].ToString();
        payParams.roleId = User.Me.CurHero.HeroUUID;
        payParams.roleName = User.Me.CurHero.UserHeroName;
        payParams.roleLevel = User.Me.CurHero.RoleLevel;
        payParams.vip = "v" + PrivilegeManager.Instance.UserPrivilege;
        payParams.orderID = _data["orderID"].ToString();
        payParams.extension = _data["extension"].ToString();
        U8SDKInterface.Instance.Pay(payParams);
    }

    /// <summary>
    /// amount and price both take the server's money value, and count is 1. GameRoleInfo builds a
    /// fresh role snapshot for the call. Unlike the JSON handlers, isPaying is cleared after the
    /// SDK pay call rather than before it.
    /// </summary>
    private void HandleQuickSDKGetOrderID(JsonData _data)
    {
        OrderInfo order = new OrderInfo();
        order.goodsID = _data["productID"].ToString();
        order.goodsName = _data["productName"].ToString();
        order.amount = (int)_data["money"];
        order.count = 1;
        order.cpOrderID = _data["orderID"].ToString();
        order.extrasParams = _data["extension"].ToString();
        order.price = (int)_data["money"];
        order.quantifier = "个";
        order.goodsDesc = _data["productDesc"].ToString();
        QuickSDK.getInstance().pay(order, GameRoleInfo);
        isPaying = false;
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_418"));
    }

    /// <summary>
    /// Builds the same base payload as the LinYou handler. Product ids containing "CARD" go to
    /// PayItem and all others to Pay; Contains is case-sensitive, so "X_CARD_1" goes to PayItem but
    /// "x_card_1" goes to Pay.
    /// </summary>
    private void HandleBratezoGetOrderID(JsonData _data)
    {
        JsonOrg.JsonObject json = new JsonOrg.JsonObject();
        json.Put("orderId", _data["orderID"].ToString());
        json.Put("cpUserInfo", _data["extension"].ToString());
        json.Put("productId", _data["productID"].ToString());
        json.Put("productName", _data["productName"].ToString());
        json.Put("notifyUrl", _data["notifyUrl"].ToString());
        json.Put("userName", User.Me.CurHero.UserHeroName);
        json.Put("userId", User.Me.CurHero.HeroUUID);
        json.Put("price", (int)_data["money"]);
        var str = json.ToString();
        isPaying = false;
        MessageHelper.ShowShortMessage("獲取訂單成功，準備發起支付");
        if (_data["productID"].ToString().Contains("CARD"))
        {
            BrateZoSDKBrige.PayItem(str);
        }
        else
        {
            BrateZoSDKBrige.Pay(str);
        }
    }
    /// <summary>
    /// On an iPhone the reply is only logged and no payment is started here. On Android the order
    /// is packed like the LinYou payload and passed to IxviVexBrige.Pay.
    /// </summary>
    private void HandleIxviVexGetOrderID(JsonData _data)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            
            Debug.LogError("iOS ProductID = " + _data["productID"]);
            return;
        }
        else
        {
            JsonOrg.JsonObject json = new JsonOrg.JsonObject();
            json.Put("orderId", _data["orderID"].ToString());
            json.Put("cpUserInfo", _data["extension"].ToString());
            json.Put("productId", _data["productID"].ToString());
            json.Put("productName", _data["productName"].ToString());
            json.Put("notifyUrl", _data["notifyUrl"].ToString());
            json.Put("userName", User.Me.CurHero.UserHeroName);
            json.Put("userId", User.Me.CurHero.HeroUUID);
            json.Put("price", (int)_data["money"]);
            var dataStr = json.ToString();
            isPaying = false;
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_418"));
            IxviVexBrige.Pay(dataStr);
        }

    }

    /// <summary>
    /// Builds the base payload of order id, extension, product, notify URL, hero name and UUID, and
    /// price, then clears isPaying and calls LinYouSDKBrige.Pay.
    /// </summary>
    private void HandleLinYouGetOrderID(JsonData _data)
    {
        JsonOrg.JsonObject json = new JsonOrg.JsonObject();
        json.Put("orderId", _data["orderID"].ToString());
        json.Put("cpUserInfo", _data["extension"].ToString());
        json.Put("productId", _data["productID"].ToString());
        json.Put("productName", _data["productName"].ToString());
        json.Put("notifyUrl", _data["notifyUrl"].ToString());
        json.Put("userName", User.Me.CurHero.UserHeroName);
        json.Put("userId", User.Me.CurHero.HeroUUID);
        json.Put("price", (int)_data["money"]);
        var str = json.ToString();
        isPaying = false;
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_418"));
        LinYouSDKBrige.Pay(str);
    }

    //悦闻SDK支付
    private void HandleYueWenGetOrderID(JsonData _data)
    {
        // Same base payload plus "serverID", passed to YueWenSDKBrige.Pay.
        JsonOrg.JsonObject json = new JsonOrg.JsonObject();
        json.Put("orderId", _data["orderID"].ToString());
        json.Put("cpUserInfo", _data["extension"].ToString());
        json.Put("productId", _data["productID"].ToString());
        json.Put("productName", _data["productName"].ToString());
        json.Put("notifyUrl", _data["notifyUrl"].ToString());
        json.Put("userName", User.Me.CurHero.UserHeroName);
        json.Put("userId", User.Me.CurHero.HeroUUID);
        json.Put("price", (int)_data["money"]);
        json.Put("serverID", _data["serverID"].ToString());
        var str = json.ToString();
        isPaying = false;
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_418"));
        YueWenSDKBrige.Pay(str);
    }

    //番SDK支付
    private void HandleFanSDKGetOrderID(JsonData _data)
    {
        // Adds "gameId" and "serverId" from the reply, with a lower-case d unlike the Samsung and
        // YueWen payloads, and passes the string to IxviVexBrige.Pay.
        JsonOrg.JsonObject json = new JsonOrg.JsonObject();
        json.Put("orderId", _data["orderID"].ToString());
        json.Put("gameId", _data["gameID"].ToString());
        json.Put("serverId", _data["serverID"].ToString());
        json.Put("cpUserInfo", _data["extension"].ToString());
        json.Put("productId", _data["productID"].ToString());
        json.Put("productName", _data["productName"].ToString());
        json.Put("notifyUrl", _data["notifyUrl"].ToString());
        json.Put("userName", User.Me.CurHero.UserHeroName);
        json.Put("userId", User.Me.CurHero.HeroUUID);
        json.Put("price", (int)_data["money"]);
        var str = json.ToString();
        isPaying = false;
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_418"));
        IxviVexBrige.Pay(str);
    }

    /// <summary>
    /// Sends a fixed userBalance string, the vip level as "v" plus the privilege level, and the
    /// hero level as a string. It does not clear isPaying, which the MiSDK purchase branch never
    /// sets.
    /// </summary>
    private void HandleMiGetOrderID(JsonData _data)
    {
        JsonOrg.JsonObject json = new JsonOrg.JsonObject();
        json.Put("orderId", _data["orderID"].ToString());
        json.Put("cpUserInfo", _data["extension"].ToString());
        json.Put("userBalance", "1000");
        json.Put("vipLevel", "v" + PrivilegeManager.Instance.UserPrivilege);
        json.Put("userLevel", User.Me.CurHero.RoleLevel.ToString());
        json.Put("userName", User.Me.CurHero.UserHeroName);
        json.Put("serverName", _data["serverName"].ToString());
        json.Put("userId", User.Me.CurHero.HeroUUID);
        json.Put("price", (int)_data["money"]);
        var str = json.ToString();
        SDKBridge.Pay(str);
    }

    /// <summary>
    /// For the WeChatAndQQ iOS path a successful order reply is only logged; no payment call
    /// follows here.
    /// </summary>
    private void HandleIOSGetOrderID(JsonData _data)
    {
        Debug.LogError("iOS ProductID = " + _data["productID"]);
    }

    #endregion


    #region app store商品请求 购买逻辑
    private void RequestProducts()
    {
    }
    #endregion
    #region CPLogin
    /// <summary>
    /// TestSDKLogin reports a QuickSDK login for the serialized TestSDKName without contacting any
    /// SDK or server, so listeners of "SdkStateChange" can be exercised on their own.
    /// </summary>
    [com.alriro.lib.core.Button]
    public void TestSDKLogin()
    {

        LoginType = SDKLoginType.QuickSDk;
        SDKUserName = this.TestSDKName;
        StateChange(true);
    }
    #endregion
    #region CPPurcase
    /// <summary>
    /// SerializeField lets this private field be edited in the Inspector; TestSDKLogin copies it
    /// into SDKUserName.
    /// </summary>
    [SerializeField]
    private string TestSDKName;

    //测试支付，查询订单接口
    [com.alriro.lib.core.Button]
    public void TestPurchase()
    {
        // Posts a JSON body to the server's order/query-ios-order route, with 8-second request and
        // connect timeouts. The callback logs the response text whenever a response object exists.
        HTTPRequest request = new HTTPRequest(new Uri(ServerManager.MainServerUri + "order/query-ios-order"), HTTPMethods.Post);
        request.Timeout = new TimeSpan(0, 0, 8);
        request.ConnectTimeout = new TimeSpan(0, 0, 8);
        JsonData json = new JsonData();
        json["userId"] = "11111";
        json["heroUUID"] = "22222";
        json["cpOrderId"] = "33333";
        json["receipt_data"] = "4444444";
        // Encoding.Default is the platform's default encoding, so any non-ASCII characters in the
        // body may be encoded differently on different machines.
        request.RawData = System.Text.Encoding.Default.GetBytes(json.ToJson());
        request.Send();
        request.Callback = delegate (BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
        {
            //测试查询订单接口
            if (response != null)
            {
                Debug.Log("Verify Result = " + response.DataAsText);
            }

        };
    }
    #endregion

    #region AccountVerify
    [com.alriro.lib.core.Button]
    public void TestVerifyAccount()
    {
        // Posts form fields "token" and "uid" to the QuickSDK account-verify route with 8-second
        // timeouts, then judges the reply in the callback.
        HTTPRequest request = new HTTPRequest(new Uri(ServerManager.MainServerUri + "verify/verify-quicksdk-account"), HTTPMethods.Post);
        request.Timeout = new TimeSpan(0, 0, 8);
        request.ConnectTimeout = new TimeSpan(0, 0, 8);
        request.AddField("token", "22222");
        request.AddField("uid", "11111");
        request.Send();
        request.Callback = delegate (BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
        {
            // Any response other than a successful one, including none at all, ends in the quit
            // popup. A successful response with a status other than 200, such as 204, also gets
            // the popup, so only a 200 reaches the JSON check.
            if (response != null && response.IsSuccess)
            {
                if (response.StatusCode != 200)
                {
                    Action onCallBack = () =>
                    {
                        Application.Quit();
                    };
                    MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(new object[] { "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"), "action_confirm", onCallBack }));
                }
                else
                {
                    // The body must parse as JSON with a boolean "isSuccess"; true shows the
                    // success message and false shows the same quit popup as the transport
                    // failures.
                    JsonData errorData = JsonMapper.ToObject(response.DataAsText);

                    bool isSuccess = (bool)errorData["isSuccess"];
                    if (isSuccess)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
                    }
                    else
                    {
                        Action onCallBack = () =>
                        {
                            Application.Quit();
                        };
                        MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(new object[] { "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"), "action_confirm", onCallBack }));
                    }
                }
            }
            else
            {
                Action onCallBack = () =>
                {
                    Application.Quit();
                };
                MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash(new object[] { "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"), "action_confirm", onCallBack }));
            }

        };
    }
    #endregion

}

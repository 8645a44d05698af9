/*
 * Receives QuickSDK callbacks and turns them into game actions. A login is checked against the
 * game server before the session is accepted, while logout and account switch log the player out
 * of the game. Login, pay cancel and pay failure show short messages. onLoginSuccess stores the
 * SDK token and uid in MMSDKBrige before the check, and calls StateChange(true) only when the
 * server answers with isSuccess true.
 */
using UnityEngine;
using quicksdk;
using FensaVel.UI;
using FensaVel;
using UI.UIScripts;
using IxdeZo;
using IxdeZo.UI;

public class QuickSDKEventListener : QuickSDKListener
{
    #region LifeCycle
    // Use this for initialization
    void Start()
    {
        // Registration happens only when MMSDKBrige selects QuickSDK, so under any other Android
        // SDK type none of these callbacks reach this object.
        if(MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.QuickSDK)
            QuickSDK.getInstance().setListener(this);
    }
    #endregion

    #region QuickSDKListener Interface
    public override void onInitSuccess()
    {
        
    }

    public override void onInitFailed(quicksdk.ErrorMsg errMsg)
    {
        
    }

    public override void onLoginSuccess(UserInfo userInfo)
    {
        Debug.LogError("Channel Type = " + QuickSDK.getInstance().channelType());
        MMSDKBrige.SessionID = userInfo.token;
        MMSDKBrige.Platform_User_ID = userInfo.uid;
        // The user name joins the channel type and the SDK uid with "@"; for example, channel 5
        // and uid "abc" give "5@abc".
        MMSDKBrige.SDKUserName = QuickSDK.getInstance().channelType() + "@" + userInfo.uid;
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_331"));
        // The server check posts the token and uid as form fields, with 8-second connect and
        // overall timeouts.
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new System.Uri(ServerManager.MainServerUri + "verify/verify-quicksdk-account"));
        request.MethodType = BestHTTP.HTTPMethods.Post;
        request.Timeout = new System.TimeSpan(0, 0, 8);
        request.ConnectTimeout = new System.TimeSpan(0, 0, 8);
        request.AddField("token", userInfo.token);
        request.AddField("uid", userInfo.uid);
        request.Send();

        request.Callback = (originalRequest, response) =>
        {
            // A missing response, a failed transfer or any status other than 200 all end the same
            // way: a warning popup whose confirm action quits the application.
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
                // The body is read as a JSON object whose boolean isSuccess decides between
                // accepting the login and showing the same quit popup.
                var jsonData = LitJson.JsonMapper.ToObject(response.DataAsText);
                var isSuccess = (bool)jsonData["isSuccess"];
                if (isSuccess)
                {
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

    public override void onLoginFailed(ErrorMsg errMsg)
    {
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_415"));
    }

    public override void onSwitchAccountSuccess(UserInfo userInfo)
    {
        // Only the user name is updated here; SessionID and Platform_User_ID keep the values from
        // the previous login.
        MMSDKBrige.SDKUserName = QuickSDK.getInstance().channelType()+ "@" + userInfo.uid;
        GameManager.Instance.SendLogoutRequest();
    }

    public override void onLogoutSuccess()
    {
        // Clears the user name, plays a 0.3-second fade, sends the game logout request and sets
        // LoginWindowUI.ShowSDKLogin.
        MMSDKBrige.SDKUserName = string.Empty;
        AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
        GameManager.Instance.SendLogoutRequest();
        LoginWindowUI.ShowSDKLogin = true;
    }

    public override void onPaySuccess(PayResult payResult)
    {
    }
    

    public override void onPayCancel(PayResult payResult)
    {
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_422"));
    }

    public override void onPayFailed(PayResult payResult)
    {
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_423"));
    }

    public override void onExitSuccess()
    {
        // An exit is acknowledged by asking QuickSDK itself to end the game.
        QuickSDK.getInstance().exitGame();
    }

    public override void onShareSuccess()
    {

    }
    public override void onShareCancel()
    {

    }
    public override void onShareFiled(ErrorMsg errMsg)
    {

    }
    #endregion
}

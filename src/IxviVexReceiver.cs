/*
 * Handles the result of an IxviVex SDK login. It reads the user id and session id from the JSON
 * message, stores the prefixed account name, and posts both ids to the main server for
 * verification. A confirmed reply shows a notice and calls MMSDKBrige's StateChange(true). A
 * failed request or a negative reply opens a warning popup whose confirm button quits the app.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using FensaVel;
using FensaVel.UI;

using IxdeZo;
using System;


public class IxviVexReceiver : MonoBehaviour {

    public void LoginSuccess(string message)
    {
        JsonOrg.JsonObject obj = new JsonOrg.JsonObject(message);

        string userId = obj.GetString("uId");
        string sessionId = obj.GetString("sessionId");
        // The account name gets the "-1@" prefix, and every later IxviVexDataLog record carries it
        // as accountid.
        MMSDKBrige.SDKUserName = "-1@" + userId;
        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_329"));

        BestHTTP.HTTPRequest req_verify = new BestHTTP.HTTPRequest(new Uri(ServerManager.MainServerUri + "verify/verify-ixvivexsdk-account"));
        req_verify.MethodType = BestHTTP.HTTPMethods.Post;
        // Both timeouts are 8 seconds, the same as LogDeviceUser.
        req_verify.Timeout = new TimeSpan(0, 0, 8);
        req_verify.ConnectTimeout = new TimeSpan(0, 0, 8);
        req_verify.AddField("sessionId", sessionId);
        req_verify.AddField("uid", userId);
        req_verify.Send();
      
          
      
   
        // A null response, a failed request and any status other than 200 are all handled the same
        // way: the warning popup with quit-on-confirm opens, and the rest of the handler is
        // skipped.
        req_verify.Callback = (BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response) =>
            {
                if (response == null || (!response.IsSuccess) || response.StatusCode != 200)
                {
                    Action action_confirm = () =>
                    {
                        Application.Quit();
                    };

                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow(
                        "WarnMessagePopup",
                        MMUIHelper.Hash(new object[] {
                        "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"),
                      
                        "action_confirm",action_confirm
                }));
                    return;
                }
                
                
                Debug.Log("Verify Result = " + response.DataAsText);
                // Expects the body to be a JSON object that holds a boolean isSuccess field.
                LitJson.JsonData result = LitJson.JsonMapper.ToObject(response.DataAsText);

                bool isSuccess = (bool)result["isSuccess"];

                if (isSuccess)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_330"));
                    // Only a verified account reaches StateChange(true); neither failure path
                    // calls it.
                    MonoSingleton<MMSDKBrige>.Instance.StateChange(true);
                }
                else
                {

                    // A well-formed reply with isSuccess false shows the same warning and quit
                    // action as a transport failure.
                    Action action_confirm = () =>
                    {
                        Application.Quit();
                    };

                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow(
                        "WarnMessagePopup",
                        MMUIHelper.Hash(new object[] {
                        "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_398"),
                     
                        "action_confirm",action_confirm
                }));
                }
            };

    }

    public void PayResult(string message)
    {
        JsonOrg.JsonObject obj = new JsonOrg.JsonObject(message);
        int code = obj.GetInt("code");
        string orderId = obj.GetString("orderId");
       
        
    }
}

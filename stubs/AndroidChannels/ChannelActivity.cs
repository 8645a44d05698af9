// Stand-in for a channel build's Android activity: the Java side of the channel SDK bridges in src/ (their calls on
// UnityPlayer.currentActivity). It signs in the user a setting names by sending the bridge's own success message back to the
// game, as UnityPlayer.UnitySendMessage does; its billing charges nothing, so a payment answers failed or cancelled.
using UnityEngine;

namespace AndroidChannels
{
    public abstract class ChannelActivity
    {
        /// <summary>
        /// The channel account the SDK signs in (the Player sets it from --user).
        /// </summary>
        public static string UserName;

        /// <summary>
        /// The session token the channel hands a signed-in user; the server stand-in's verify path accepts it for that uid.
        /// </summary>
        public static string Token(string uid)
        {
            return "standin:" + uid;
        }

        /// <summary>
        /// The activity of the build for that MMSDKBrige.AndroidSDKType name; null for the channels whose SDK is a C# plugin
        /// (QuickSDK, U8) or for none.
        /// </summary>
        public static ChannelActivity Create(string sdk)
        {
            switch (sdk)
            {
                case "MiSDK":
                    return new MiActivity();
                case "FanSDK":
                    return new FanActivity();
                case "IxviVex":
                    return new IxviVexActivity();
                case "LinYou":
                    return new LinYouActivity();
                case "YueWen":
                    return new YueWenActivity();
                case "Samsung":
                    return new SamsungActivity();
                case "Sanxiang":
                    return new SanxiangActivity();
                case "BrateZo":
                    return new BrateZoActivity();
                case "Ewan":
                    return new EwanActivity();
            }
            return null;
        }

        /// <summary>
        /// Answers a call the game makes on the activity (the device stand-in has recorded it); most answer nothing.
        /// </summary>
        public abstract object Call(string method, object[] args);

        /// <summary>
        /// The person completes the SDK's own sign-in screen.
        /// </summary>
        public abstract void SignIn();

        /// <summary>
        /// The person logs out or switches account in the SDK's own screen (its float menu or user center); a channel
        /// whose bridge has no logout message answers nothing.
        /// </summary>
        public virtual void SignOut()
        {
        }

        /// <summary>
        /// UnityPlayer.UnitySendMessage: the message reaches the named scene object on the game's thread, in a later frame.
        /// </summary>
        protected static void UnitySendMessage(string objectName, string methodName, string message)
        {
            EngineHost.Post(() =>
            {
                GameObject receiver = GameObject.Find(objectName);
                if (receiver != null)
                {
                    receiver.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
                }
            });
        }

        /// <summary>
        /// The billing charges nothing: the bridge's PayResult answers failed (code -1) for the order id of the payment's
        /// parameters (the JSON the bridge passes to Pay).
        /// </summary>
        protected static void PayFailed(string bridge, object[] args)
        {
            string orderId = args.Length > 0 ? new JsonOrg.JsonObject(args[0].ToString()).GetString("orderId") : string.Empty;
            UnitySendMessage(bridge, "PayResult", new JsonOrg.JsonObject().Put("code", -1).Put("orderId", orderId).ToString());
        }
    }
}

// Stand-in for the LinYou build's activity (LinYouSDKBrige's Java side): sign-in answers LinYouSDKBrige.LoginResult with the
// login data the server verifies, payment answers PayResult failed, logout LogoutSuccess, and ExitGame the game's own exit
// confirm (ExitGameMenu), as the SDK has no exit dialog; role calls and the float menu are kept.
namespace AndroidChannels
{
    public class LinYouActivity : ChannelActivity
    {
        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "Login":
                    SignIn();
                    break;
                case "Pay":
                    UnitySendMessage("LinYouSDKBrige", "PayResult", new JsonOrg.JsonObject().Put("code", -1).Put("orderId", OrderId(args)).ToString());
                    break;
                case "Logout":
                case "SwitchAccount":
                    SignOut();
                    break;
                case "ExitGame":
                    UnitySendMessage("LinYouSDKBrige", "ExitGameMenu", string.Empty);
                    break;
            }
            return null;
        }

        public override void SignIn()
        {
            UnitySendMessage("LinYouSDKBrige", "LoginResult", Token(UserName));
        }

        public override void SignOut()
        {
            UnitySendMessage("LinYouSDKBrige", "LogoutSuccess", string.Empty);
        }
    }
}

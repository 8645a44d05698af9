// Stand-in for the BrateZo build's activity (BrateZoSDKBrige's Java side): sign-in answers BrateZoSDKBrige.LoginResult with the
// user's id, logout LogoutSuccess, and ExitGame (the SDK's own exit dialog, confirmed) ExitGameSuccess; payment has no answer
// message in the bridge; SetServer, SetRole and OnCreateRole are kept, and no e-mail is bound (GetBindingStatus is false).
namespace AndroidChannels
{
    public class BrateZoActivity : ChannelActivity
    {
        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "Login":
                    SignIn();
                    break;
                case "ExitGame":
                    UnitySendMessage("BrateZoSDKBrige", "ExitGameSuccess", string.Empty);
                    break;
                case "GetBindingStatus":
                    return false;
            }
            return null;
        }

        public override void SignIn()
        {
            UnitySendMessage("BrateZoSDKBrige", "LoginResult", UserName);
        }

        public override void SignOut()
        {
            UnitySendMessage("BrateZoSDKBrige", "LogoutSuccess", string.Empty);
        }
    }
}

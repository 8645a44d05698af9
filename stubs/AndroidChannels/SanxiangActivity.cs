// Stand-in for the Sanxiang build's activity (SanxiangSDK's Java side): sign-in answers SanxiangSDK.LoginResult with
// "gameID|data" the server verifies, logout LogoutSuccess, and ExitApp (the SDK's own exit dialog, confirmed) ExitGameSuccess;
// payment has no answer message in the bridge; SetRole is kept.
namespace AndroidChannels
{
    public class SanxiangActivity : ChannelActivity
    {
        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "Login":
                    SignIn();
                    break;
                case "ExitApp":
                    UnitySendMessage("SanxiangSDK", "ExitGameSuccess", string.Empty);
                    break;
            }
            return null;
        }

        public override void SignIn()
        {
            UnitySendMessage("SanxiangSDK", "LoginResult", "standin|" + Token(UserName));
        }

        public override void SignOut()
        {
            UnitySendMessage("SanxiangSDK", "LogoutSuccess", string.Empty);
        }
    }
}

// Stand-in for the YueWen build's activity (YueWenSDKBrige's Java side): sign-in answers YueWenSDKBrige.LoginResult with the
// token the server verifies, logout LogoutSuccess; payment has no answer message in the bridge; SetServer and SetRoleName are kept.
namespace AndroidChannels
{
    public class YueWenActivity : ChannelActivity
    {
        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "Login":
                    SignIn();
                    break;
                case "Logout":
                    SignOut();
                    break;
            }
            return null;
        }

        public override void SignIn()
        {
            UnitySendMessage("YueWenSDKBrige", "LoginResult", Token(UserName));
        }

        public override void SignOut()
        {
            UnitySendMessage("YueWenSDKBrige", "LogoutSuccess", string.Empty);
        }
    }
}

// Stand-in for the Fan SDK build's activity (FanSDKBrige's Java side): sign-in answers FanSDKBrige.LoginSuccess with the user's
// uid; a payment is never paid, so GooglePlayPaySuccess is never sent.
namespace AndroidChannels
{
    public class FanActivity : ChannelActivity
    {
        public override object Call(string method, object[] args)
        {
            if (method == "Login")
            {
                SignIn();
            }
            return null;
        }

        public override void SignIn()
        {
            UnitySendMessage("FanSDKBrige", "LoginSuccess", UserName);
        }
    }
}

// Stand-in for the Samsung build's activity (SamsungSDKBrige's Java side): sign-in answers SamsungSDKBrige.LoginResult with the
// user id; payment has no answer message in the bridge, and the bridge has no logout.
namespace AndroidChannels
{
    public class SamsungActivity : ChannelActivity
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
            UnitySendMessage("SamsungSDKBrige", "LoginResult", UserName);
        }
    }
}

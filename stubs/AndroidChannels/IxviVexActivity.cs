// Stand-in for the IxviVex build's activity (IxviVexBrige's Java side): sign-in answers IxviVexReceiver.LoginSuccess with the
// user's uId and session, payment answers IxviVexReceiver.PayResult failed; the analytics calls (OnLoadFinish, OnSaved, ...) are kept.
namespace AndroidChannels
{
    public class IxviVexActivity : ChannelActivity
    {
        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "Login":
                    SignIn();
                    break;
                case "Pay":
                    PayFailed("IxviVexReceiver", args);
                    break;
            }
            return null;
        }

        public override void SignIn()
        {
            UnitySendMessage("IxviVexReceiver", "LoginSuccess", new JsonOrg.JsonObject().Put("uId", UserName).Put("sessionId", Token(UserName)).ToString());
        }
    }
}

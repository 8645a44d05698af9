// Stand-in for the Ewan build's activity (EwanBrige's Java side): the game never calls its Login, so the sign-in is the person's
// own on the SDK's screen (the Player's `sdk login`), answered with EwanBrige.LoginResult; payment answers PayResult failed,
// Logout and SwitchAccount OnSwitchAccount, ExitGame the game's own exit confirm (ExitGameMenu); role calls are kept.
namespace AndroidChannels
{
    public class EwanActivity : ChannelActivity
    {
        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "Login":
                    SignIn();
                    break;
                case "Pay":
                    UnitySendMessage("EwanBrige", "PayResult", new JsonOrg.JsonObject().Put("code", -1).Put("orderId", OrderId(args)).ToString());
                    break;
                case "Logout":
                case "SwitchAccount":
                    SignOut();
                    break;
                case "ExitGame":
                    UnitySendMessage("EwanBrige", "ExitGameMenu", string.Empty);
                    break;
            }
            return null;
        }

        public override void SignIn()
        {
            UnitySendMessage("EwanBrige", "LoginResult", new JsonOrg.JsonObject().Put("uId", UserName).ToString());
        }

        public override void SignOut()
        {
            UnitySendMessage("EwanBrige", "OnSwitchAccount", string.Empty);
        }
    }
}

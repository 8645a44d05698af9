// Stand-in for the LinYou build's activity (LinYouSDKBrige's Java side): sign-in answers LinYouSDKBrige.LoginResult with the
// login data the server verifies, payment answers PayResult failed, logout LogoutSuccess, and ExitGame the game's own exit
// confirm (ExitGameMenu), as the SDK has no exit dialog; role calls and the float menu are kept.
namespace AndroidChannels
{
    public class LinYouActivity : ChannelActivity
    {
        /// <summary>
        /// The scene object the bridge's answers go to.
        /// </summary>
        protected virtual string Bridge
        {
            get { return "LinYouSDKBrige"; }
        }

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "Login":
                    SignIn();
                    break;
                case "Pay":
                    PayFailed(Bridge, args);
                    break;
                case "Logout":
                case "SwitchAccount":
                    SignOut();
                    break;
                case "ExitGame":
                    UnitySendMessage(Bridge, "ExitGameMenu", string.Empty);
                    break;
            }
            return null;
        }

        public override void SignIn()
        {
            UnitySendMessage(Bridge, "LoginResult", Token(UserName));
        }

        public override void SignOut()
        {
            UnitySendMessage(Bridge, "LogoutSuccess", string.Empty);
        }
    }
}

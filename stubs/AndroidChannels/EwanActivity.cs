// Stand-in for the Ewan build's activity (EwanBrige's Java side): its bridge takes LinYou's calls (Pay answers PayResult failed,
// ExitGame the game's own exit confirm, ExitGameMenu; role calls are kept). Login, and the person's own sign-in on the SDK's
// screen (the Player's `sdk login`), answer EwanBrige.LoginResult; Logout and SwitchAccount answer OnSwitchAccount.
namespace AndroidChannels
{
    public class EwanActivity : LinYouActivity
    {
        protected override string Bridge
        {
            get { return "EwanBrige"; }
        }

        public override void SignIn()
        {
            UnitySendMessage(Bridge, "LoginResult", new JsonOrg.JsonObject().Put("uId", UserName).ToString());
        }

        public override void SignOut()
        {
            UnitySendMessage(Bridge, "OnSwitchAccount", string.Empty);
        }
    }
}

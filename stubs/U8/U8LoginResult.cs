// Stand-in for the U8 SDK's U8LoginResult (the answer to a sign-in).
public class U8LoginResult
{
    public bool isSuc;
    public bool isSwitchAccount;
    public string userID;
    public string sdkUserID;
    public string token;
}

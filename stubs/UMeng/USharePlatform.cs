// Stand-in for UMeng Social's USharePlatform (the sign-in/share platforms the game names).
public enum USharePlatform
{
    QQ,
    WEIXIN,
}

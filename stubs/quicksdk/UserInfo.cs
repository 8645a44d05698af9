// Stand-in for QuickSDK's UserInfo (the signed-in channel account).
namespace quicksdk
{
    public class UserInfo
    {
        public string uid;
        public string token;
    }
}

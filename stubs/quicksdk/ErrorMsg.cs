// Stand-in for QuickSDK's ErrorMsg (passed with a failure; the game reads nothing from it).
namespace quicksdk
{
    public class ErrorMsg
    {
    }
}

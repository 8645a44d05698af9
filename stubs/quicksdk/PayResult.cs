// Stand-in for QuickSDK's PayResult (passed with a payment answer; the game reads nothing from it).
namespace quicksdk
{
    public class PayResult
    {
    }
}

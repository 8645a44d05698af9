// Stand-in for the U8 SDK's U8SDKCallback: the receiver the SDK's answers need before they can arrive.
public static class U8SDKCallback
{
    internal static bool Ready { get; private set; }

    public static void InitCallback()
    {
        Ready = true;
    }
}

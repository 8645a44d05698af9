// Stand-in for UMeng Social's Social: third-party sign-in, which answers cancelled (no QQ or WeChat app on this device).
using System.Collections.Generic;
using UnityEngine;

public static class Social
{
    public delegate void AuthDelegate(USharePlatform platform, int stCode, Dictionary<string, string> message);

    /// <summary>
    /// UMeng's status code for an authorization the user cancelled (200 is success).
    /// </summary>
    private const int CancelCode = 0;

    public static void Authorize(USharePlatform platform, AuthDelegate callback)
    {
        EngineHost.Post(() =>
        {
            if (callback != null)
            {
                callback(platform, CancelCode, new Dictionary<string, string>());
            }
        });
    }
}

// Stand-in for the U8 SDK's U8SDKInterface: signs in the user a setting names; its billing charges nothing.
using System;
using UnityEngine;

public class U8SDKInterface
{
    /// <summary>
    /// The account Login() signs in; none means sign-in fails.
    /// </summary>
    public static string StandInUserName;

    private static U8SDKInterface instance;

    public Action<U8LoginResult> OnLoginSuc;
    public Action OnLogout;

    public static U8SDKInterface Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new U8SDKInterface();
            }
            return instance;
        }
    }

    /// <summary>
    /// Answers on the game's thread through OnLoginSuc, once U8SDKCallback.InitCallback has run.
    /// </summary>
    public void Login()
    {
        string name = StandInUserName;
        U8LoginResult result = string.IsNullOrEmpty(name)
            ? new U8LoginResult { isSuc = false }
            : new U8LoginResult { isSuc = true, userID = name, sdkUserID = name, token = "standin:" + name };
        EngineHost.Post(() =>
        {
            if (U8SDKCallback.Ready && OnLoginSuc != null)
            {
                OnLoginSuc(result);
            }
        });
    }

    /// <summary>
    /// The person logs out in the SDK's own screen: answers on the game's thread through OnLogout.
    /// </summary>
    public void Logout()
    {
        EngineHost.Post(() =>
        {
            if (U8SDKCallback.Ready && OnLogout != null)
            {
                OnLogout();
            }
        });
    }

    /// <summary>
    /// The stand-in channel has no account center.
    /// </summary>
    public bool IsSupportAccountCenter()
    {
        return false;
    }

    public void ShowAccountCenter()
    {
    }

    /// <summary>
    /// The billing stand-in charges nothing, so no payment is ever made.
    /// </summary>
    public void Pay(U8PayParams data)
    {
    }
}

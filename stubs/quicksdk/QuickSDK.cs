// Stand-in for QuickSDK (the Android channel SDK): signs in the user a setting names, keeps the role reports, and its billing answers unpaid.
using System.Collections.Generic;
using UnityEngine;

namespace quicksdk
{
    public class QuickSDK
    {
        /// <summary>
        /// The channel account login() signs in (the Player sets it from --user); none means sign-in fails.
        /// </summary>
        public static string StandInUserName;

        /// <summary>
        /// Only a test sets this: then pay() answers paid instead of failed.
        /// </summary>
        public static bool StandInPaySucceeds;

        /// <summary>
        /// The token a signed-in user gets; the server stand-in accepts it for that uid.
        /// </summary>
        public static string StandInToken(string uid)
        {
            return "standin:" + uid;
        }

        private static readonly List<string> s_Calls = new List<string>();

        /// <summary>
        /// The role reports made to the channel, oldest first: "method(serverID, gameRoleName, gameRoleLevel)".
        /// </summary>
        public static IReadOnlyList<string> RecordedCalls
        {
            get
            {
                lock (s_Calls)
                {
                    return s_Calls.ToArray();
                }
            }
        }

        private static QuickSDK instance;

        private QuickSDKListener listener;
        private UserInfo user;

        public static QuickSDK getInstance()
        {
            if (instance == null)
            {
                instance = new QuickSDK();
            }
            return instance;
        }

        public void setListener(QuickSDKListener listener)
        {
            this.listener = listener;
        }

        public int channelType()
        {
            return 0;
        }

        public string channelName()
        {
            return "standin";
        }

        public void login()
        {
            string name = StandInUserName;
            if (string.IsNullOrEmpty(name))
            {
                Report(l => l.onLoginFailed(new ErrorMsg()));
                return;
            }
            UserInfo signedIn = new UserInfo { uid = name, token = StandInToken(name) };
            user = signedIn;
            Report(l => l.onLoginSuccess(signedIn));
        }

        public void logout()
        {
            user = null;
            Report(l => l.onLogoutSuccess());
        }

        public void createRole(GameRoleInfo gameRoleInfo)
        {
            Record("createRole", gameRoleInfo);
        }

        public void enterGame(GameRoleInfo gameRoleInfo)
        {
            Record("enterGame", gameRoleInfo);
        }

        public void updateRole(GameRoleInfo gameRoleInfo)
        {
            Record("updateRole", gameRoleInfo);
        }

        /// <summary>
        /// The billing stand-in charges nothing: the payment fails unless a test set StandInPaySucceeds.
        /// </summary>
        public void pay(OrderInfo orderInfo, GameRoleInfo gameRoleInfo)
        {
            if (StandInPaySucceeds && user != null && orderInfo != null)
            {
                Report(l => l.onPaySuccess(new PayResult()));
            }
            else
            {
                Report(l => l.onPayFailed(new PayResult()));
            }
        }

        /// <summary>
        /// The stand-in channel has no exit dialog of its own.
        /// </summary>
        public bool isChannelHasExitDialog()
        {
            return false;
        }

        public void exit()
        {
            Report(l => l.onExitSuccess());
        }

        public void exitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// A role report goes to the channel's own records; the stand-in keeps it.
        /// </summary>
        private static void Record(string method, GameRoleInfo role)
        {
            lock (s_Calls)
            {
                s_Calls.Add(method + "(" + role.serverID + ", " + role.gameRoleName + ", " + role.gameRoleLevel + ")");
            }
        }

        /// <summary>
        /// The native SDK answers later, on the game's thread, to the listener set at that time.
        /// </summary>
        private void Report(System.Action<QuickSDKListener> call)
        {
            EngineHost.Post(() =>
            {
                if (listener)
                {
                    call(listener);
                }
            });
        }
    }
}

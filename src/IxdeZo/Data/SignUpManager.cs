/*
 * Holds the hero's sign-in state: a running day count and today's flag, which the server's daily
 * sign-up refresh clears and saves. The state comes from the local hero save in Load, or from the
 * server's recovery data; both go through SetSaveData. SaveSignUpManagerData writes it to both
 * places.
 */
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The daily sign-in: one sign-in a day, counted in all; a new day (the server's daily
    /// sign-up refresh) opens today's sign-in again.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class SignUpManager : Singleton<SignUpManager>
    {
        const string SaveKey = "_SignUpManagerData";

        int totalSignUpDays;
        /// <summary>
        /// Cleared by the daily refresh and for a new hero, and restored from saves.
        /// </summary>
        bool isTodaySignUp;

        /// <summary>
        /// True while today's sign-in is not done.
        /// </summary>
        public bool isSignUpAvailable { get { return !isTodaySignUp; } }

        public int TotalSignUpDays { get { return totalSignUpDays; } }

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.DailySignUpRefreshServer += DailyRefresh;
        }

        void DailyRefresh()
        {
            // Only today's flag clears; the running total is kept.
            isTodaySignUp = false;
            SaveSignUpManagerData();
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshSignUp");
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            // A new hero starts at zero days with today open; nothing is saved here.
            totalSignUpDays = 0;
            isTodaySignUp = false;
        }

        public void SaveSignUpManagerData()
        {
            // Nothing is saved while no hero is current.
            if (User.Me.CurHero == null)
            {
                return;
            }
            SignUpManagerSaveData data = new SignUpManagerSaveData { TotalSignUpDays = totalSignUpDays, IsTodaySignUp = isTodaySignUp };
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, data);
            Singleton<ServerDataManager>.Instance.SaveSignUpData(data);
        }

        void SetSaveData(SignUpManagerSaveData data)
        {
            // A null save leaves the current values untouched.
            if (data != null)
            {
                totalSignUpDays = data.TotalSignUpDays;
                isTodaySignUp = data.IsTodaySignUp;
            }
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            SetSaveData(LocalSaveDataManager.Instance.LoadHeroData<SignUpManagerSaveData>(SaveKey));
        }

        public void LoadServerSignUpManagerData(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "signUpSaveData", "SignUpSaveData");
            // Without saved sign-up data on the server, the loaded state stays as it is.
            if (json != null)
            {
                SetSaveData(JsonHelper.Deserialize<SignUpManagerSaveData>(json));
            }
        }
    }
}

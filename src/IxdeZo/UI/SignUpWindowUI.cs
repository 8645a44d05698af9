// First-commit code opens this window (CastleWindow btn_signIn) and no file held it: the daily sign-in, showing what
// SignUpManager holds (the days signed in all, whether today's sign-in is still open); the project holds no sign-in
// action or prize rows for it to offer.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class SignUpWindowUI : MMUIBaseWindow
    {
        UILabel label_totalDays;
        GameObject todayAvailable;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_totalDays = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_totalDays");
            todayAvailable = MMUIHelper.FindDeepChild(gameObject, "todayAvailable").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        /// <summary>
        /// Closing goes back to the castle, as the castle's other windows do.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.OpenWindow("CastleWindow");
                MMUIManager.Instance.CloseWindow("SignUpWindow");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_totalDays.text = Singleton<SignUpManager>.Instance.TotalSignUpDays.ToString();
            todayAvailable.SetActive(Singleton<SignUpManager>.Instance.isSignUpAvailable);
        }
    }
}

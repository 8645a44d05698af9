// First-commit code opens this popup (StageShell.OnGhostHeroClick, a touch on the ghost hero InvadeDataManager brought)
// and no file held it: the hero who can be invaded (InvadeDataManager.CurInvadeHeroInfo), btn_fight invades it
// (AskServerToInvadeAPlayer), btn_close leaves it.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Takes its target from InvadeDataManager.CurInvadeHeroInfo each time it opens, not from the
    /// hash, so the manager must hold that hero before the window is opened.
    /// </summary>
    public class InvadeInfoPopupUI : MMUIBaseWindow
    {
        UILabel label_name;
        UILabel label_level;
        UILabel label_power;
        GameObject btn_fight;
        GameObject btn_close;

        /// <summary>
        /// Caches the widgets that OnInitialize and OnWindowOpen use, so both depend on this method
        /// having run first.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            btn_fight = MMUIHelper.FindDeepChild(gameObject, "btn_fight").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_fight).onClick = (GameObject button) =>
            {
                // The popup closes before the invade request goes out, so it is gone whether or
                // not the request then succeeds.
                MMUIManager.Instance.CloseWindow("InvadeInfoPopup");
                Singleton<InvadeDataManager>.Instance.AskServerToInvadeAPlayer();
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("InvadeInfoPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // A null CurInvadeHeroInfo throws at the first label assignment.
            InvadeHeroInfo ghost = Singleton<InvadeDataManager>.Instance.CurInvadeHeroInfo;
            label_name.text = ghost.UserHeroName;
            // The cast to int drops any fraction toward zero, so a level value of 12.7 would show
            // as "Lv12".
            label_level.text = "Lv" + (int)ghost.CurLevel;
            // Joins the localized caption, ": " and the truncated power, giving for example the
            // caption followed by ": 15300".
            label_power.text = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ": ", (int)ghost.TotalPower);
        }
    }
}

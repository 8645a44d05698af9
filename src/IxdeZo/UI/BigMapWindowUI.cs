// First-commit code opens this window (CastleWindow btn_map, GeniusTipsItemUI with "FocusID" and "Rush",
// ItemFromDetailPopupUI) and no file held it. The project holds no map logic for it: it shows its title, the stage an
// opener asks it to focus on, and btn_close.
using System.Collections;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class BigMapWindowUI : MMUIBaseWindow
    {
        UILabel label_focus;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_focus = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_focus");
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
                MMUIManager.Instance.CloseWindow("BigMapWindow");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_focus.text = hash.Contains("FocusID") ? hash["FocusID"].ToString() : string.Empty;
        }
    }
}

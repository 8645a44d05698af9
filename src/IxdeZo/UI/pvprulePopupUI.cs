// First-commit code opens this popup (ArenaPageUI, btn_rule) and no file held it: the project holds no rules text or
// logic for it, so it shows its title and btn_close.
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class pvprulePopupUI : MMUIBaseWindow
    {
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("pvprulePopup");
            };
        }
    }
}

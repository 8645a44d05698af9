// First-commit code opens this popup (FightWindowUI, on the first lost boss fights) and no file held it: the project
// holds no logic for it, so it shows its title and btn_close.
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class BossFailTipsPopupUI : MMUIBaseWindow
    {
        UILabel label_title;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_BOSS_FAIL_TIPS");
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("BossFailTipsPopup");
            };
        }
    }
}

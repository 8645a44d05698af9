// First-commit code opens this popup (SkillWindowUI btn_honour, UnlockSkillPopupUI btn_getHonour) with no hash and no
// file held it: its title and btn_close, as the project holds no logic for it.
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class HonourTipsPopupUI : MMUIBaseWindow
    {
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("HonourTipsPopup");
            };
        }
    }
}

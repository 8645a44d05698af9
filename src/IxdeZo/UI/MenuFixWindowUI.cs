// First-commit code opens this window (AccountManager on entering the main scene, GameManager closes it at logout) and
// no file held it: the fixed menu, on screen while the normal windows change, whose buttons open the main windows.
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class MenuFixWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// Each button opens the window its name points to: btn_fight FightWindow, btn_castle CastleWindow, btn_bag
        /// BagWindow, btn_pet PetWindow, btn_skill SkillWindow, btn_upgrade UpgradeWindow.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            foreach (string window in new string[] { "Fight", "Castle", "Bag", "Pet", "Skill", "Upgrade" })
            {
                string windowName = window + "Window";
                UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_" + window.ToLower()).gameObject).onClick = (GameObject button) =>
                {
                    MMUIManager.Instance.OpenWindow(windowName);
                };
            }
        }
    }
}

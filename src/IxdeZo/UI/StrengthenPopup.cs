/*
 * Popup with three shortcuts (pet cultivation, hero strengthening and genius) plus a close button.
 * LoadContent caches the four buttons by child name and OnInitialize wires them, so LoadContent
 * must run before OnInitialize. The three shortcut buttons share JumpPage, which tells them apart
 * by the clicked object's name and opens the target. It then closes this popup by its registered
 * window name "StrengthenPopup".
 */
namespace IxdeZo.UI
{
    using UnityEngine;
    using FensaVel.UI;
    using IxdeZo;
    using IxdeZo.Data;
    using System.Collections;
    
    public class StrengthenPopup : MMUIBaseWindow
    {

        private GameObject btn_close;
        private GameObject btn_petCultvate;
        private GameObject btn_strengthenHero;
        private GameObject btn_genius;
        
        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_petCultvate = MMUIHelper.FindDeepChild(gameObject, "btn_petCultvate").gameObject;
            btn_strengthenHero = MMUIHelper.FindDeepChild(gameObject, "btn_strengthenHero").gameObject;
            btn_genius = MMUIHelper.FindDeepChild(gameObject, "btn_genius").gameObject;
        }



        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_petCultvate).onClick = JumpPage;
            UIEventListener.Get(btn_strengthenHero).onClick = JumpPage;
            UIEventListener.Get(btn_genius).onClick = JumpPage;
            UIEventListener.Get(btn_close).onClick = ClosePage;
        }

        /// <summary>
        /// 界面启动时加载的数据
        /// </summary>
        /// <param name="hash">传入数据</param>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        private void ClosePage(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("StrengthenPopup");
        }

        /// <summary>
        /// 跳转界面
        /// </summary>
        private void JumpPage(GameObject btn)
        {
            // The branch depends on the GameObject names matching the strings used in LoadContent.
            // A button renamed in the prefab falls through every branch, and the popup still
            // closes.
            if (btn.name == "btn_petCultvate")
            {
                JumpHelper.JumpTo("PetCultivateWindow");

            }
            else if (btn.name == "btn_strengthenHero")
            {
                // Hero strengthening opens its window directly through MMUIManager, while the
                // other two targets go through JumpHelper.
                Singleton<MMUIManager>.Instance.OpenWindow("HeroDetailWindow");
            }
            else if (btn.name == "btn_genius")
            {
                JumpHelper.JumpTo("GeniusWindow");
            }
            ClosePage(btn_close);
        }
    
    }
}

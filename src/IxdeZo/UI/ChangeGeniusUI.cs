/*
 * Shows a single genius with its icon, formatted name, effect description and a choose button. The
 * button's handler and label depend on whether the genius is equipped. SetThisGeniusInfo stores
 * the genius and redraws at once, so it must follow Awake, which finds the widgets by name. The
 * nested ChooseGeniusData wraps a GeniusInfo for use as list item data.
 */
using UnityEngine;
using UnityEngine.UI;
using IxdeZo.Data;
using FensaVel.UI;

using IxdeZo.Stage;

namespace IxdeZo.UI
{
    public class ChangeGeniusUI:MonoBehaviour
    {
        private UISprite GeniusIcon;
        /// <summary>
        /// This field hides the inherited name property inside the class, so "name" in this class
        /// means the label, not the object's name.
        /// </summary>
        private UILabel name;
        private UILabel label_des;
        private GameObject btn_choose;
        private UILabel label_choose;

        private GeniusInfo ThisGeniusInfo;

        void Awake()
        {
            LoadContent();
        }
        void Start()
        {           
        }


        void Update()
        {

        }

        private void LoadContent()
        {
            GeniusIcon = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "GeniusIcon");
            name = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "name");
            label_des = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_des");
            btn_choose = MMUIHelper.FindDeepChild(this.gameObject, "btn_choose").gameObject;
            label_choose = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_choose");

        }


        public void SetThisGeniusInfo(GeniusInfo genius)
        {
            ThisGeniusInfo = genius;
            RefreshUI();
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        private void RefreshUI()
        {
            GeniusIcon.spriteName = GeniusUIUtil.GetGeniusIconSprite(ThisGeniusInfo);
            // The localized template receives the local name and the current level as its format
            // arguments.
            name.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_133", ThisGeniusInfo.LocalName, ThisGeniusInfo.CurrentLevel);
            label_des.text = ThisGeniusInfo.LocalEffectDes;

            if (ThisGeniusInfo.IsEquiped)
            {
                // Assigning onClick replaces any earlier handler, so repeated refreshes leave
                // exactly one handler bound.
                UIEventListener.Get(btn_choose).onClick=UnloadGenius;
                label_choose.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_36");
            }
            else
            {
                UIEventListener.Get(btn_choose).onClick=ChooseGenius;

                label_choose.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_57");

            }
        }

        private void ChooseGenius(GameObject btn)
        {
        }

        private void UnloadGenius(GameObject btn)
        {
        }

        public class ChooseGeniusData : LoopItemData
        {
            public GeniusInfo theGenius;

            public ChooseGeniusData(GeniusInfo gData)
            {
                theGenius = gData;
            }
        }
    }
}

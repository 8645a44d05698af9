// First-commit code opens this popup (SelectGeniusUI, a filled genius slot of GeniusWindow, with "GeniusInfo" and
// "SlotId") and no file held it: the genius with its level and effect, its level up and its unequip.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.UI
{
    public class GeniusDetailPopupUI : MMUIBaseWindow
    {
        UILabel label_gTitle;
        UILabel label_des;
        GameObject btn_upgrade;
        GameObject btn_unequip;
        GameObject btn_close;

        GeniusInfo thisGeniusInfo;
        int slotId;

        public override void LoadContent()
        {
            base.LoadContent();
            label_gTitle = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gTitle");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            btn_upgrade = MMUIHelper.FindDeepChild(gameObject, "btn_upgrade").gameObject;
            btn_unequip = MMUIHelper.FindDeepChild(gameObject, "btn_unequip").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        /// <summary>
        /// btn_upgrade levels the genius up when its fragments allow (as SelectGeniusUI does); btn_unequip empties the
        /// slot, refused in a boss fight (as ChangeGeniusItemUI does), and closes the popup.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_upgrade).onClick = (GameObject button) =>
            {
                if (thisGeniusInfo.IsLevelUpAvailable)
                {
                    thisGeniusInfo.LevelUp();
                    RefreshUI();
                }
                else
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_59"));
                }
            };
            UIEventListener.Get(btn_unequip).onClick = (GameObject button) =>
            {
                if (Singleton<StageShell>.Instance.FightAnyBoss)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_575"));
                    return;
                }
                User.Me.CurHero.UnEquipGenius(slotId);
                MMUIManager.Instance.CloseWindow("GeniusDetailPopup");
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("GeniusDetailPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            thisGeniusInfo = hash["GeniusInfo"] as GeniusInfo;
            slotId = (int)hash["SlotId"];
            RefreshUI();
        }

        void RefreshUI()
        {
            label_gTitle.text = MMUIHelper.BuildString(thisGeniusInfo.LocalName, "  ", thisGeniusInfo.CurrentLevel, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_55"));
            label_des.text = thisGeniusInfo.LocalEffectDes;
            btn_upgrade.SetActive(!thisGeniusInfo.ReachMaxLevel);
        }
    }
}

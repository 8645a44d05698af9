/*
 * Shows the offline reward summary: the elapsed hours and minutes, the current stage name, the
 * experience and gold gained, and how many pieces of equipment were gained. The data comes from an
 * OfflineBonusInfo passed under "BonusData". The close and confirm buttons both run ClosePage,
 * which closes the window. If the hero's bag is full, ClosePage then opens a message popup whose
 * yes action opens the melt window.
 */
using UnityEngine;
using System.Collections;

using IxdeZo.Data;
using IxdeZo.UI;

using FensaVel.UI;

namespace IxdeZo.UI
{
    public class OfflineBonusPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_confirm;

        UILabel label_popupTitle;

        UILabel label_time;
        UILabel label_stage;
        UILabel label_exp;
        UILabel label_gold;
        UILabel label_equip;

        /// <summary>
        /// Set only when the open hash carries BonusData.
        /// </summary>
        OfflineBonusInfo thisBonusInfo;

        public OfflineBonusPopupUI() { }

        public override void LoadContent()
        {
            base.LoadContent();
            label_popupTitle = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "popupTitle");
            btn_close = MMUIHelper.FindDeepChild(base.gameObject, "btn_close").gameObject;
            // The confirm button is the child named "btn_ok" and does exactly what the close
            // button does.
            btn_confirm = MMUIHelper.FindDeepChild(base.gameObject, "btn_ok").gameObject;

            GameObject contenBg = MMUIHelper.FindDeepChild(base.gameObject, "contentBg").gameObject;
            label_time = MMUIHelper.FindDeepChild<UILabel>(contenBg, "label_time");
            label_stage = MMUIHelper.FindDeepChild<UILabel>(contenBg, "label_stage");
            label_exp = MMUIHelper.FindDeepChild<UILabel>(contenBg, "label_exp");
            label_gold = MMUIHelper.FindDeepChild<UILabel>(contenBg, "label_gold");
            label_equip = MMUIHelper.FindDeepChild<UILabel>(contenBg, "label_equip");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = ClosePage;
            UIEventListener.Get(btn_confirm).onClick = ClosePage;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Without BonusData the labels are not refreshed and keep whatever the previous open
            // set.
            if (hash.ContainsKey("BonusData"))
            {
                thisBonusInfo = hash["BonusData"] as OfflineBonusInfo;
                RefreshUI();
            }
        }

        void RefreshUI()
        {
            // Joins hour, a localized unit, min and a second localized unit; for example, hour 3
            // and min 25 give "3", the first unit text, "25" and the second unit text.
            label_time.text = MMUIHelper.BuildString(thisBonusInfo.hour, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_110"), thisBonusInfo.min, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_92"));
            label_stage.text = Singleton<StageManager>.Instance.CurrentStage.LocalName;
            label_exp.text = thisBonusInfo.Exp.ToString();
            label_gold.text = thisBonusInfo.Gold.ToString();
            // A localized label, "x" and the number of equipment entries, for example the label
            // followed by x4 when four pieces were gained.
            label_equip.text = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_93"), "x", thisBonusInfo.EquipList.Count);
        }

        void ClosePage(GameObject button)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("OfflineBonusPopup");
            // The bag check runs after this window has closed, so the prompt follows the popup
            // instead of stacking over it.
            if (User.Me.CurHero.IsBagFull)
            {
                System.Action action = () =>
                {
                    // Runs only if the player accepts the prompt, and opens the melt window with
                    // From set to Bag.
                    Singleton<MMUIManager>.Instance.OpenWindow("MeltWindow", MMUIHelper.Hash("From", "Bag"));
                };
                Singleton<MMUIManager>.Instance.OpenWindow("NormalMessagePopup",
                    MMUIHelper.Hash("action_yes", action,
                    "content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_494")));
            }
        }
    }
}

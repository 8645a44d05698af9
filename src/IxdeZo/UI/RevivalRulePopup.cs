/*
 * Shows the revival rules popup. The rule text is built from exchange-rate rows for the next
 * reborn level, and the reward list joins the upgrade manager's labels. The close button is wired
 * once in OnInitialize and closes the window by its name.
 */
using IxdeZo.Data;
using FensaVel.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.UI
{
    public class RevivalRulePopup : MMUIBaseWindow
    {
        UILabel label_rule;
        UILabel label_reward;
        GameObject btn_close;

        public override void LoadContent()
        {
            label_rule = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rule");
            label_reward = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward");
            btn_close = (MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject);
        }

        public void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("RevivalRulePopup");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            UIEventListener.Get(btn_close).onClick = ClosePage;
        }

        public void RefreshUI()
        {
            string stemp = string.Empty;
            // Each label is followed by CRLF, so the text ends with a trailing line break; an
            // empty list leaves the reward label empty.
            foreach (var item in UpgradeManager.Instance.RewardLabelList)
            {
                stemp += item;
                stemp += "\r\n";
            }

            List<RebornExchangeRate> templist = new List<RebornExchangeRate>();
            templist.Clear();
            foreach (var item in LocalData.Instance.RebornExchangeRateData)
            {
                // Only rows whose Id equals the current reborn level plus one are kept, so level 2
                // selects Id 3. At least three such rows must exist, or the indexing below throws.
                if (item.Id == (int)UpgradeManager.Instance.ReBornLevel + 1)
                {
                    templist.Add(item);
                }

            }

            string getlabel = LocalizationHelper.FormatString("LOCAL_TEXT_CS_670", templist[0].GoldNum, templist[0].GoldNum, templist[1].GoldNum, templist[2].GoldNum);

            label_rule.text = getlabel;
            label_reward.text = stemp;

        }
    }
}

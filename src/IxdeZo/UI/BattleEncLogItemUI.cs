// A line of the guild war encouragement log: who bought an HP or attack encouragement, for how many diamonds.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class BattleEncLogItemUI : MonoBehaviour
    {
        private UILabel label_name;
        private UILabel label_cost;
        private GameObject hpIcon;
        private GameObject atkIcon;

        private void Awake()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_cost = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_cost");
            hpIcon = MMUIHelper.FindDeepChild(gameObject, "hpIcon").gameObject;
            atkIcon = MMUIHelper.FindDeepChild(gameObject, "atkIcon").gameObject;
        }

        public void SetItem(EncourageLog log)
        {
            label_name.text = log.PlayerName;
            label_cost.text = log.DiamondCost.ToString();
            hpIcon.SetActive(log.IsHPEncourage);
            atkIcon.SetActive(!log.IsHPEncourage);
        }
    }
}

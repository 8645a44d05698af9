// A tip text that shows over a button while it is held down.
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ButtonTips : MonoBehaviour
    {
        private GameObject tips;
        private UILabel label_tips;

        private void Awake()
        {
            tips = MMUIHelper.FindDeepChild(gameObject, "tips").gameObject;
            label_tips = MMUIHelper.FindDeepChild<UILabel>(tips, "label_tips");
            tips.SetActive(false);
        }

        public void SetTips(string text)
        {
            label_tips.text = text;
        }

        private void OnPress(bool isDown)
        {
            tips.SetActive(isDown);
        }
    }
}

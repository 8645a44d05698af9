// The fragment bar of a talent: the player's fragments against what the next level needs ("MAX" at the top level).
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class GeniusExpUI : MonoBehaviour
    {
        private UISprite fillbar;
        private UILabel label_exp;

        private void Awake()
        {
            fillbar = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fillbar");
            label_exp = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_exp");
        }

        public void SetGeniusInfo(GeniusInfo genius)
        {
            int have = User.Me.CurHero.GeniusFragList.ContainsKey(genius.Id) ? (int)User.Me.CurHero.GeniusFragList[genius.Id] : 0;
            int need = genius.unlockNextLevelHonour;
            if (need <= 0)
            {
                label_exp.text = have + "/MAX";
                fillbar.fillAmount = 1f;
            }
            else
            {
                label_exp.text = have + "/" + need;
                fillbar.fillAmount = Mathf.Clamp01((float)have / need);
            }
        }
    }
}

/*
 * One purchase option tile. Awake finds the widgets. SetThisPurchaseInfo stores a PurchaseInfo,
 * fills the tile through Refresh, and binds the buy button to SDKPayMentManager.StartPurchase. The
 * click passes whatever info is stored at that moment, so SetThisPurchaseInfo must run before the
 * button is used.
 */
using UnityEngine;

using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class PurchaseItemUI : MonoBehaviour
    {
        
        UILabel label_reward;
        UILabel label_bonus;
        UISprite sprite_diamond;
        UILabel label_price;
        GameObject btn_purchase;

        GameObject specialReward;
        UILabel special_label;


        PurchaseInfo thisPurchaseInfo;

        public PurchaseItemUI() { }

        void Awake()
        {
            LoadContent();
        }

        public void LoadContent()
        {
            label_reward = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward");
            label_bonus = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bonus");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
            sprite_diamond = MMUIHelper.FindDeepChild<UISprite>(gameObject, "sprite_diamond");
            btn_purchase = MMUIHelper.FindDeepChild(gameObject, "btn_purchase").gameObject;
            specialReward = MMUIHelper.FindDeepChild(gameObject, "specialReward").gameObject;
            special_label = MMUIHelper.FindDeepChild<UILabel>(specialReward, "special_label");
        }


        public void SetThisPurchaseInfo(PurchaseInfo purchase)
        {
            thisPurchaseInfo = purchase;
            Refresh();
            UIEventListener.Get(btn_purchase).onClick = StartPurchase;
        }

        public void StartPurchase(GameObject btn)
        {
            Singleton<SDKPayMentManager>.Instance.StartPurchase(thisPurchaseInfo);
        }


        public void Refresh()
        {
            // The special reward block is hidden on every refresh, and nothing in this class shows
            // it again.
            specialReward.SetActive(false);
            label_reward.text = thisPurchaseInfo.RewardDiamond.ToString();
            // BonusDiamond is shown when PurchaseTimes is above zero and FirstDiamond otherwise,
            // so a PurchaseTimes of 0 shows FirstDiamond.
            label_bonus.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_125") + ((int)thisPurchaseInfo.PurchaseTimes > 0 ? thisPurchaseInfo.BonusDiamond : thisPurchaseInfo.FirstDiamond).ToString();
            label_price.text = MMUIHelper.BuildString("[FFFF28FF]NT$[-]"," ",thisPurchaseInfo.Price);
            sprite_diamond.spriteName = "4.7_2_" + thisPurchaseInfo.PurchaseID.ToString();
            // IDs of 7 and above fall back to the sprite for ID 6 instead of one named after their
            // own ID.
            if(thisPurchaseInfo.PurchaseID >= 7)
                sprite_diamond.spriteName = "4.7_2_6";
        }
    }
}

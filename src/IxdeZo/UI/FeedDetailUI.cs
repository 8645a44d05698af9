/*
 * Shows one pet feed item (its value, how many the hero holds, its icon and frame) and feeds it to
 * a pet on click or while held. Awake finds the child widgets and sends clicks to UsePetFeed.
 * SetPetFeed must run before any click, press or RefreshUI, because those read ThisPefFeed and
 * thisPet. OnPress sets a held flag, and Update then repeats UsePetFeed every 0.2 s until the
 * pet's NextLevelUpNum is -1. UsePetFeed itself stops once the held count reaches zero.
 */
using UnityEngine;
using IxdeZo.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class FeedDetailUI : MonoBehaviour
    {
        private UISprite feedFrame;
        private UITexture feedIcon;
        private UILabel label_des;
        private UILabel label_num;
        private GameObject curse;
        /// <summary>
        /// IsDown is set only by OnPress; duration counts seconds since the last repeat while held.
        /// </summary>
        private bool IsDown = false;
        private float duration = 0;
        private ItemInfo ThisPefFeed;
        private PetInfo thisPet;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(gameObject).onClick = UsePetFeed;
        }

        void Update()
        {
            if (IsDown)
            {
                // A NextLevelUpNum of -1 stops repeats entirely, and duration stops accumulating
                // as well.
                if (thisPet.NextLevelUpNum == -1)
                    return;
                duration += Time.deltaTime;
                // At 60 fps deltaTime is about 0.0167, so twelve frames reach 0.2 and a held press
                // feeds about five times per second.
                if (duration >= 0.2f)
                {
                    duration = 0;
                    UsePetFeed(gameObject);
                }
            }
        }

        void LoadContent()
        {
            feedFrame = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(gameObject, "feedFrame");
            feedIcon = FensaVel.UI.MMUIHelper.FindDeepChild<UITexture>(gameObject, "feedIcon");
            label_des = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            label_num = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            curse = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "curse").gameObject;
            
        }

        public void SetPetFeed(ItemInfo petFeed,PetInfo pet)
        {
            ThisPefFeed = petFeed;
            thisPet = pet;
            RefreshUI();
            // onClick is assigned rather than added, so each SetPetFeed replaces the previous
            // handler; the popup gets this feed item and CanBuy true.
            UIEventListener.Get(curse.gameObject).onClick = delegate(GameObject go) { FensaVel.UI.MMUIManager.Instance.OpenWindow("SourceTipsPopup",FensaVel.UI.MMUIHelper.Hash("ItemInfo",petFeed,"CanBuy",true)); };
        }

        public void RefreshUI()
        {
            label_des.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_208",ThisPefFeed.UsedValue.ToString());
            label_num.text = User.Me.CurHero.ItemInfoList[ThisPefFeed].ToString();
            // A zero or negative count grays the icon, shows the curse object and uses the plain
            // "kuang_1" frame; otherwise the item's own frame is used.
            if (User.Me.CurHero.ItemInfoList[ThisPefFeed] <= 0)
            {
                feedIcon.shader = Shader.Find("Unlit/Transparent Colored Gray");
                curse.SetActive(true);
                feedFrame.spriteName = "kuang_1";
            }
            else
            {
                curse.SetActive(false);
                feedIcon.shader = Shader.Find("Unlit/Transparent Colored");
                feedFrame.spriteName = ItemUIUtil.GetItemFrameSpriteName(ThisPefFeed);
            }
        }
       
        /// <summary>
        /// 食用宠物饲料
        /// </summary>
        /// <param name="btn"></param>
        public void UsePetFeed(GameObject btn)
        {

            // With none left nothing is sent to PetManager; this method does not call RefreshUI
            // itself.
            if (User.Me.CurHero.ItemInfoList[ThisPefFeed] <= 0)
            {
                return;
            }
            PetManager.Instance.PetLevelUp(thisPet, ThisPefFeed);
            
        }

        /// <summary>
        /// Both press and release reset duration, so the first repeat comes 0.2 s after the press;
        /// a short tap feeds once through the click handler.
        /// </summary>
        private void OnPress(bool isPress)
        {
            if (isPress)
            {
                IsDown = true;
                duration = 0;
            }
            else
            {
                IsDown = false;
                duration = 0;
            }
        }
        
    }
}

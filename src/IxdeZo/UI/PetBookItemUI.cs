/*
 * One pet card in the talent codex. SetPet stores the pet and RefreshUI draws it in one of three
 * modes. A locked pet shows fragment progress with either a recruit button or a details button. An
 * available pet shows level, power and an upgrade button. Any other state hides the button and
 * shows the done label. Clicking the card opens PetDetailPopup for a locked pet and
 * PetCultivateWindow otherwise, and btn_detail's handler is reassigned on every refresh.
 */
using UnityEngine;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// 天赋图鉴中宠物
    /// </summary>
    public class PetBookItemUI : MonoBehaviour
    {
        private UILabel label_gTitle;
        private GameObject btn_detail;
        private UILabel label_detail;
        private UILabel label_power;//宠物战力
        private GameObject exp;
        private UISprite curExp;
        private UILabel label_exp;
        private GameObject petIcon;
        private GameObject haveNew;//新获得提示
        private UISprite genius_background;
        private GameObject label_done;
        private GameObject stars;
        private PetInfo thisPet;
        private GameObject rank_sprite;//品级精灵
        private UILabel label_rank;//品级

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(gameObject).onClick = ShowPet;
        }

        /// <summary>
        /// 加载组件
        /// </summary>
        void LoadContent()
        {
            label_gTitle = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gTitle");
            btn_detail = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_detail").gameObject;
            label_detail = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_detail");
            label_power = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            exp = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "exp").gameObject;
            // curExp and label_exp are searched only under exp, and genius_background and stars
            // only under petIcon, so those names resolve within those subtrees.
            curExp = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(exp, "curExp");
            label_exp = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(exp, "label_exp");
            petIcon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "petIcon").gameObject;
            haveNew = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "haveNew").gameObject;
            genius_background = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(petIcon, "genius_background");
            label_done = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "label_done").gameObject;
            stars = FensaVel.UI.MMUIHelper.FindDeepChild(petIcon, "stars").gameObject;
            rank_sprite = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "rank_sprite").gameObject;
            label_rank = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        }

        /// <summary>
        /// 设置宠物
        /// </summary>
        /// <param name="pet"></param>
        public void SetPet(PetInfo pet)
        {
            thisPet = pet;
            RefreshUI();
        }

        /// <summary>
        /// 刷新组件
        /// </summary>
        public void RefreshUI()
        {
            petIcon.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetIconName(thisPet);
            // The rank badge shows only when HasRank, though the rank label text is set either
            // way.
            rank_sprite.SetActive(thisPet.HasRank);
            label_rank.text = thisPet.PetRank.ToString();
            // The "new" marker shows if the pet can gain a star, a level or a skill.
            if (thisPet.IsPetStarAvailable || thisPet.IsPetLevelAvailable || thisPet.IsPetSkillAvailable)
            {
                haveNew.SetActive(true);
            }
            else
            {
                haveNew.SetActive(false);
            }
            genius_background.spriteName = PetUIUtil.GetPetFrameName(thisPet);

            stars.GetComponent<PetStarHelper>().CreateStar((int)thisPet.CurrentStar);            
            //根据宠物状态设置状态图标
            if (thisPet.CurrentPetState == PetState.Lock)
            {
                // A locked pet shows its name without level, and its progress is fragments held
                // over NextStarUnlockNum; the power label is hidden.
                label_gTitle.text = thisPet.LocalName;
                exp.SetActive(true);
                label_exp.text = string.Format("{0}/{1}", PetManager.Instance.PetFragDic[thisPet].ToString(), thisPet.NextStarUnlockNum.ToString());
                label_power.gameObject.SetActive(false);
                btn_detail.SetActive(true);
                label_done.SetActive(false);
                // Example: 12 fragments with 10 needed gives a full bar and a recruit button; 4 of
                // 10 gives fill 0.4 and a click opens the details popup.
                if (PetManager.Instance.PetFragDic[thisPet] >= thisPet.NextStarUnlockNum)
                {
                    curExp.fillAmount = 1f;
                    label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_209");
                    btn_detail.GetComponent<UISprite>().spriteName = "tianfutujian_button_2";
                    btn_detail.GetComponent<UIButton>().normalSprite = "tianfutujian_button_2";
                    // onClick is assigned rather than added, so the button never keeps a handler
                    // from an earlier state.
                    UIEventListener.Get(btn_detail).onClick = GeneratePet;
                }
                else
                {
                    // The int casts and * 1f give float division; integer division would show 0
                    // until the bar is full.
                    curExp.fillAmount = (int)PetManager.Instance.PetFragDic[thisPet] * 1f / (int)thisPet.NextStarUnlockNum;
                    label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_185");
                    btn_detail.GetComponent<UISprite>().spriteName = "tianfutujian_button_1";
                    btn_detail.GetComponent<UIButton>().normalSprite = "tianfutujian_button_1";
                    UIEventListener.Get(btn_detail).onClick = ShowPet;
                }
            }
            else
            {
                // An unlocked pet shows name plus " Lv.N" and its fight power instead of the
                // fragment bar.
                label_gTitle.text = thisPet.LocalName + "   Lv." + thisPet.CurrentLevel;//宠物名
                exp.SetActive(false);
                label_power.gameObject.SetActive(true);
                label_power.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_70", "：" + thisPet.FightPower);
                // Only the Available state gets the upgrade button wired to upPet.
                if (thisPet.CurrentPetState == PetState.Available)
                {
                    btn_detail.SetActive(true);
                    label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_210");
                    label_done.SetActive(false);
                    btn_detail.GetComponent<UISprite>().spriteName = "5.7_button_3";
                    btn_detail.GetComponent<UIButton>().normalSprite = "5.7_button_3";
                    UIEventListener.Get(btn_detail).onClick = upPet;
                }
                else
                {
                    // Any other unlocked state hides the button and shows the done label.
                    btn_detail.SetActive(false);
                    label_done.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 招募宠物
        /// </summary>
        public void GeneratePet(GameObject btn)
        {
            // This forwards the recruit to PetManager and does not redraw the card itself.
            PetManager.Instance.GeneratePet(thisPet);
        }

        private void upPet(GameObject btn)
        {
            PetManager.Instance.UpPet(thisPet);
        }

        /// <summary>
        /// 展示详情面板
        /// </summary>
        /// <param name="btn"></param>
        private void ShowPet(GameObject btn)
        {
           
            if (thisPet.CurrentPetState == PetState.Lock)
            {
                // For a locked pet this is the same as pressing btn_detail when fragments are
                // short.
                MMUIManager.Instance.OpenWindow("PetDetailPopup",MMUIHelper.Hash("PetInfo",thisPet));
            }
            else
            {
                MMUIManager.Instance.OpenWindow("PetCultivateWindow", MMUIHelper.Hash("PetInfo", thisPet));
            }
        }
    }
}

/*
 * Drives the pet detail page for star upgrades. It shows the pet's final attack and life, the
 * fragment progress toward the next star and the four assist attribute lines. LoadContent finds
 * the widgets by child name and maps keys 1 to 4 onto the attribute labels, and RefreshUI fills
 * them from ThisPetInfo and PetManager's fragment counts. A NextStarUnlockNum of -1 marks that no
 * further star can be reached; in that state RefreshUI rewires the shared button from StarUp to
 * RankUp, so the button's action follows the last refresh.
 */
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using Object = System.Object;

namespace IxdeZo.UI
{
    public class DetailLevelUpPage : BasePetDetailPage
    {
        UILabel label_attriLife;
        UILabel label_attriattack;
        UISprite fullFillSprite;
        UILabel label_fill;
        GameObject btn_starUp;
        GameObject haveNew;

        UILabel attri1;
        UILabel attri2;
        UILabel attri3;
        UILabel attri4;
        /// <summary>
        /// Keyed by assist slot number 1..4, so RefreshUI can index it with the same keys as
        /// AssistAttriInfoSlot.
        /// </summary>
        private Dictionary<int, UILabel> AttriDeslabel = new Dictionary<int, UILabel>();

        protected override void Awake()
        {
            base.Awake();
            // Needs btn_starUp to be assigned already when base.Awake returns; RefreshUI replaces
            // this handler on every refresh.
            UIEventListener.Get(btn_starUp).onClick = StarUp;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            label_attriLife = gameObject.FindDeepChild<UILabel>("label_attriLife");
            label_attriattack = gameObject.FindDeepChild<UILabel>("label_attriattack");
            fullFillSprite = gameObject.FindDeepChild<UISprite>("fullFillSprite");
            label_fill = gameObject.FindDeepChild<UILabel>("label_fill");
            btn_starUp = gameObject.FindDeepChild("btn_starUp").gameObject;
            haveNew = btn_starUp.FindDeepChild("haveNew").gameObject;

            attri1 = gameObject.FindDeepChild<UILabel>("attri1");
            attri2 = gameObject.FindDeepChild<UILabel>("attri2");
            attri3 = gameObject.FindDeepChild<UILabel>("attri3");
            attri4 = gameObject.FindDeepChild<UILabel>("attri4");

            // Clearing first lets LoadContent run again without Dictionary.Add throwing on keys
            // that already exist.
            AttriDeslabel.Clear();
            AttriDeslabel.Add(1, attri1);
            AttriDeslabel.Add(2, attri2);
            AttriDeslabel.Add(3, attri3);
            AttriDeslabel.Add(4, attri4);
        }

        public void StarUp(GameObject btn)
        {
            // -1 means there is no next star, so a message is shown instead of an upgrade.
            if (ThisPetInfo.NextStarUnlockNum == -1)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_222"));
                return;
            }

            // With too few fragments, the detail popup opens for this pet instead.
            // ThisPetInfo.StarUp runs only once the fragment count reaches the requirement.
            if (PetManager.Instance.PetFragDic[ThisPetInfo] < ThisPetInfo.NextStarUnlockNum)
            {
                FensaVel.UI.MMUIManager.Instance.OpenWindow("PetDetailPopup", FensaVel.UI.MMUIHelper.Hash(new object[]
		{
			"PetInfo",
			this.ThisPetInfo
		}));

                return;
            }

            ThisPetInfo.StarUp();
        }

        public void RankUp(GameObject btn)
        {
            FensaVel.UI.MMUIManager.Instance.OpenWindow("PetRankUpPopup", FensaVel.UI.MMUIHelper.Hash(new object[]
		        {
			        "Pet",
			        this.ThisPetInfo
		        }));
        }

        public override void RefreshUI()
        {
            // Final values are cut to int for display, so 152.9 shows as 152.
            label_attriattack.text = ((int)ThisPetInfo.FinalAttack).ToString();
            label_attriLife.text = ((int)ThisPetInfo.FinalHp).ToString();
            if (ThisPetInfo.IsPetStarAvailable)
            {
                haveNew.SetActive(true);
            }
            else
            {
                haveNew.SetActive(false);
            }

            if (ThisPetInfo.NextStarUnlockNum == -1)
            {
                fullFillSprite.fillAmount = 1;
                label_fill.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_218");
            }
            else
            {
                // Multiplying by 1.0f makes the division floating point. 3 fragments of 10 give
                // 0.3 and the text "3/10", where integer division would give 0.
                fullFillSprite.fillAmount = PetManager.Instance.PetFragDic[ThisPetInfo] * 1.0f / ThisPetInfo.NextStarUnlockNum;
                label_fill.text =
                    $"{PetManager.Instance.PetFragDic[ThisPetInfo].ToString()}/{ThisPetInfo.NextStarUnlockNum.ToString()}";
            }

            // At max star the same button reads as rank up and opens PetRankUpPopup. Otherwise it
            // stays a star-up button.
            if (ThisPetInfo.NextStarUnlockNum == -1)
            {
                btn_starUp.FindDeepChild<UILabel>("Label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_219");
                UIEventListener.Get(btn_starUp).onClick = RankUp;
            }
            else
            {
                btn_starUp.FindDeepChild<UILabel>("Label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_212");
                UIEventListener.Get(btn_starUp).onClick = StarUp;
            }

            var AssistAttriList = ThisPetInfo.AssistAttriInfoSlot;

            // Slots are walked from key 1 to Count, so the slot collection must be keyed 1..Count
            // with no more than four entries, matching AttriDeslabel.
            for (int i = 1; i <= AssistAttriList.Count; i++)
            {
                // An empty slot shows a localized placeholder, formatted with a number, in a fixed
                // grey-blue (147, 147, 198 out of 255). A filled slot takes its text and color
                // from the attribute.
                if (AssistAttriList[i] == null)
                {
                    AttriDeslabel[i].text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_220", (i + 1).ToString());

                    var color = new Color(147f / 255, 147f / 255, 198f / 255);
                    AttriDeslabel[i].color = color;
                    continue;
                }
                AttriDeslabel[i].text = AssistAttriList[i].LocalDes;
                AttriDeslabel[i].color = PetUIUtil.GetPetAttriColor(AssistAttriList[i]);
            }
        }
    }
}

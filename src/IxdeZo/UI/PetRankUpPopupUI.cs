/*
 * Shows a pet's current rank stats beside the projected stats for the next rank, with a fragment
 * progress bar, and passes rank-up button presses to PetManager. LoadContent caches child widgets
 * by name. OnInitialize wires both buttons and subscribes to the "Data" channel. OnWindowOpen
 * takes the pet from the hash's "Pet" entry and draws it. A later "PetRankUp" event on that
 * channel redraws the same stored pet, and OnDestroy removes the listener.
 */
using IxdeZo.Data;
using FensaVel.UI;
using System.Collections;
using UnityEngine;

namespace IxdeZo.UI
{
    public class PetRankUpPopupUI : MMUIBaseWindow
    {
        GameObject currentPage;
        UILabel label_currentLevel;
        UILabel label_currentLife;
        UILabel label_currentAttack;

        GameObject nextPage;
        UILabel label_nextLife;
        UILabel label_nextAttack;

        GameObject btn_close;

        UILabel label_petName;
        UISprite petHeadIcon;
        UISprite petHead;

        GameObject btn_rankUp;

        PetInfo currentPet;

        UISprite fullFillSprite;
        UILabel label_fill;

        public void Register(string type)
        {
            MessageManager.Instance.AddListener(EventHandler, type);
        }

        /// <summary>
        /// Events are ignored while the window is hidden, so only a visible popup redraws. Any key
        /// other than "PetRankUp" falls through the switch with no effect.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (!gameObject.activeSelf)
                return;
            switch (key)
            {
                case "PetRankUp":
                    RefreshUI();
                    break;
            }
        }

        public override void LoadContent()
        {
            currentPage = MMUIHelper.FindDeepChild(gameObject, "currentPage").gameObject;
            label_currentLevel = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_currentLevel");
            label_currentLife = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_currentLife");
            label_currentAttack = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_currentAttack");

            nextPage = MMUIHelper.FindDeepChild(gameObject, "nextPage").gameObject;
            label_nextLife = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_nextLife");
            label_nextAttack = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_nextAttack");

            petHeadIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petHeadIcon");
            petHead= MMUIHelper.FindDeepChild<UISprite>(gameObject, "petHead");
            label_petName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_petName");

            fullFillSprite= MMUIHelper.FindDeepChild<UISprite>(gameObject, "fullFillSprite");
            label_fill = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");

            btn_rankUp = MMUIHelper.FindDeepChild(gameObject, "btn_rankUp").gameObject;
            btn_close= MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register("Data");
            UIEventListener.Get(btn_close).onClick = ClosePage;
            UIEventListener.Get(btn_rankUp).onClick = RankUp;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // With no "Pet" entry, currentPet keeps whatever pet an earlier opening stored, and
            // nothing is redrawn.
            if (hash.Contains("Pet"))
            {
                currentPet = hash["Pet"] as PetInfo;
                RefreshUI();
            }
        }

        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        void RefreshUI()
        {
            petHeadIcon.spriteName = PetUIUtil.GetPetFrameName(currentPet);
            petHead.spriteName = PetUIUtil.GetPetIconName(currentPet);
            label_petName.text = currentPet.LocalName;
            label_currentLevel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_73", currentPet.PetRank.ToString());
            label_currentLife.text = currentPet.RankLife.ToString();
            label_currentAttack.text = currentPet.RankAttack.ToString();
            // Below max rank the next-rank page is shown and the current page moves left to sit
            // beside it. At max rank the current page is centred alone.
            if (!currentPet.IsMaxRank)
            {
                nextPage.SetActive(true);
                currentPage.transform.localPosition = new Vector3(-134, 0, 0);

                // Each next-rank value is the pet's per-rank base from PetManager's tables, keyed
                // by pet id, times the next rank. For example, a base attack of 12 at rank 2 shows
                // 12 * 3 = 36.
                label_nextAttack.text = (PetManager.Instance.PetRankAttack[currentPet.PetID] * ((int)currentPet.PetRank + 1)).ToString();
                label_nextLife.text = (PetManager.Instance.PetRankLife[currentPet.PetID] * ((int)currentPet.PetRank + 1)).ToString();

                // Multiplying by 1f forces float division. With 3 fragments toward 10, the bar
                // fills to 0.3 instead of truncating to 0, and the label shows the same pair as
                // "3/10".
                fullFillSprite.fillAmount = (int)PetManager.Instance.PetFragDic[currentPet]*1f / (int)currentPet.NextRankUpNum;
                label_fill.text = string.Format("{0}/{1}", PetManager.Instance.PetFragDic[currentPet].ToString(), currentPet.NextRankUpNum.ToString());
            }
            else
            {
                nextPage.SetActive(false);
                currentPage.transform.localPosition = Vector3.zero;
                // At max rank the bar is drawn full and the label shows a localized text instead
                // of a count.
                fullFillSprite.fillAmount = 1;
                label_fill.text=LocalizationHelper.FormatString("LOCAL_TEXT_CS_213");
            }
        }

        private void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("PetRankUpPopup");
        }

        /// <summary>
        /// Nothing is redrawn here. The popup updates only when a "PetRankUp" event arrives on the
        /// "Data" channel.
        /// </summary>
        private void RankUp(GameObject btn)
        {
            PetManager.Instance.PetRankUp(currentPet);
        }
    }
}

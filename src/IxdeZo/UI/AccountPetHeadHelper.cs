// A pet head on a player's profile: the pet's icon and frame (or an empty slot) and the chosen mark.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class AccountPetHeadHelper : MonoBehaviour
    {
        public PetInfo thisPet;

        private UISprite petHead;
        private UISprite frame;
        private GameObject chosen;

        private void Awake()
        {
            petHead = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petHead");
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            chosen = MMUIHelper.FindDeepChild(gameObject, "chosen").gameObject;
        }

        /// <summary>
        /// Shows the pet, or an empty slot for null.
        /// </summary>
        public void Refresh(PetInfo pet)
        {
            thisPet = pet;
            petHead.gameObject.SetActive(pet != null);
            if (pet != null)
            {
                petHead.spriteName = PetUIUtil.GetPetIconName(pet);
                frame.spriteName = PetUIUtil.GetPetFrameName(pet);
            }
            ChooseThis(false);
        }

        public void ChooseThis(bool isChosen)
        {
            chosen.SetActive(isChosen);
        }
    }
}

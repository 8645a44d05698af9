// A pet head in the pet colour window: the pet's icon and frame, a lock for pets not owned, and the chosen mark.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ColorPetHeadUI : MonoBehaviour
    {
        public PetInfo thisPet;

        private UISprite petHead;
        private UISprite frame;
        private GameObject chosen;
        private GameObject lockMark;

        private void Awake()
        {
            petHead = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petHead");
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            chosen = MMUIHelper.FindDeepChild(gameObject, "chosen").gameObject;
            lockMark = MMUIHelper.FindDeepChild(gameObject, "lock").gameObject;
        }

        public void Refresh(PetInfo pet)
        {
            thisPet = pet;
            petHead.spriteName = PetUIUtil.GetPetIconName(pet);
            frame.spriteName = PetUIUtil.GetPetFrameName(pet);
            lockMark.SetActive(pet.CurrentPetState == PetState.Lock);
            SetActive(false);
        }

        public void SetActive(bool isChosen)
        {
            chosen.SetActive(isChosen);
        }
    }
}

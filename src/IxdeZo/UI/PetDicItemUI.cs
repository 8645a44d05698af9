// A pet slot of the pet window: the pet in it (its icon, frame, level and stars), an empty slot, or a locked one.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class PetDicItemUI : MonoBehaviour
    {
        /// <summary>
        /// Public and read first by RefreshUI, so a locked slot shows only its lock mark even when
        /// a pet has been set.
        /// </summary>
        public bool isLocked;

        private PetInfo thisPet;
        private UISprite petHead;
        private UISprite frame;
        private UILabel label_level;
        private PetStarHelper stars;
        private GameObject lockMark;
        private GameObject empty;

        /// <summary>
        /// Widgets are found in Awake, so SetPet and RefreshUI must not run on this object before
        /// it has awoken.
        /// </summary>
        private void Awake()
        {
            petHead = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petHead");
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            stars = MMUIHelper.FindDeepChild<PetStarHelper>(gameObject, "stars");
            lockMark = MMUIHelper.FindDeepChild(gameObject, "lock").gameObject;
            empty = MMUIHelper.FindDeepChild(gameObject, "empty").gameObject;
        }

        public void SetPet(PetInfo pet)
        {
            thisPet = pet;
            RefreshUI();
        }

        public void RefreshUI()
        {
            // There are three exclusive states: locked shows only the lock; unlocked with no pet
            // shows the empty mark; unlocked with a pet shows the head, level and stars.
            lockMark.SetActive(isLocked);
            bool hasPet = !isLocked && thisPet != null;
            empty.SetActive(!isLocked && thisPet == null);
            petHead.gameObject.SetActive(hasPet);
            label_level.gameObject.SetActive(hasPet);
            stars.gameObject.SetActive(hasPet);
            if (hasPet)
            {
                // Sprites and texts are written only when there is a pet, so the empty and locked
                // states leave them untouched.
                petHead.spriteName = PetUIUtil.GetPetIconName(thisPet);
                frame.spriteName = PetUIUtil.GetPetFrameName(thisPet);
                label_level.text = "Lv" + thisPet.CurrentLevel;
                // CurrentStar is cast to int before the star row is built.
                stars.CreateStar((int)thisPet.CurrentStar);
            }
        }
    }
}

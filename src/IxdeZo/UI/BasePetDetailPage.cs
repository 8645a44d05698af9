// Base of the pet cultivate window's detail pages (level up, refine, wash, skill): the pet shown, found children, refresh.
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class BasePetDetailPage : MonoBehaviour
    {
        public PetInfo ThisPetInfo;

        protected virtual void Awake()
        {
            LoadContent();
        }

        /// <summary>
        /// Finds the page's children.
        /// </summary>
        public virtual void LoadContent()
        {
        }

        public virtual void SetPet(PetInfo pet)
        {
            ThisPetInfo = pet;
            RefreshUI();
        }

        public virtual void RefreshUI()
        {
        }
    }
}

// Base of the pet cultivate window's item pages (feeding, refine, wash and skill items): the pet shown, found children, refresh.
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class BasePetItemPage : MonoBehaviour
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

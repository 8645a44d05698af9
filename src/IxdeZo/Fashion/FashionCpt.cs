// Dresses a hero model: shows, under each slot's child object, the part of the given id and hides the others.
using UnityEngine;

namespace IxdeZo.Fashion
{
    public class FashionCpt : MonoBehaviour
    {
        public FashionCptData CurrentData { get; private set; }

        /// <summary>
        /// 0 for a hero, 1 for a guild boss wearing a hero outfit.
        /// </summary>
        public int CurrentType { get; private set; }

        public void SetFashion(FashionCptData data)
        {
            SetFashion(data, 0);
        }

        public void SetFashion(FashionCptData data, int type)
        {
            CurrentData = data;
            CurrentType = type;
            ShowPart("body", data.bodyID);
            ShowPart("helmet", data.helmetID);
            ShowPart("mask", data.maskID);
            ShowPart("bracer", data.bracerID);
            ShowPart("weapon", data.weaponID);
            ShowPart("belt", data.beltID);
            ShowPart("wing", data.wingID);
        }

        private void ShowPart(string slot, int id)
        {
            Transform slotRoot = transform.Find(slot);
            if (slotRoot == null)
            {
                return;
            }
            for (int i = 0; i < slotRoot.childCount; i++)
            {
                Transform part = slotRoot.GetChild(i);
                part.gameObject.SetActive(part.name == slot + "_" + id);
            }
        }
    }
}

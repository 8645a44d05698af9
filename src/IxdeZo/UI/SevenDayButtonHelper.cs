// A day button of the seven-day window: which day it opens and its selected look.
using UnityEngine;

namespace IxdeZo.UI
{
    public class SevenDayButtonHelper : MonoBehaviour
    {
        /// <summary>
        /// The day (1 to 7) the button shows.
        /// </summary>
        public int ButtonDay;

        public void SetButton(bool isSelected)
        {
            string sprite = isSelected ? "4.1_button_2_1" : "4.1_button_2_2";
            GetComponent<UISprite>().spriteName = sprite;
            GetComponent<UIButton>().normalSprite = sprite;
        }
    }
}

/*
 * Hero-type choice button whose look switches between selected and normal. SetState swaps the
 * background sprite, the type icon, and the label's position and color. The icon name comes from
 * the serialized heroType through one of two lookup tables.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class HeroTypeItemUI : MonoBehaviour
    {
        UISprite icon;
        UILabel name;

        [SerializeField]
        HeroType heroType;

        void Awake()
        {
            LoadContent();
        }

        #region Methods
        void LoadContent()
        {
            icon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "icon");
            name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "name");
        }

        public void SetState(bool isSelect)
        {
            if (isSelect == true)
            {
                gameObject.GetComponent<UISprite>().spriteName = "chuangjian_button_3";
                // The button's normal sprite is set too, so the new background stays after hover
                // or press states end instead of reverting.
                gameObject.GetComponent<UIButton>().normalSprite = "chuangjian_button_3";
                icon.spriteName = GetSelectIconName();
                // The selected label sits 12.9 units lower than the normal one at y = -70 and is
                // tinted instead of white.
                name.transform.localPosition = new Vector3(1.7f, -82.9f, 0);
                name.color = new Color(1f, 0.95686275f, 0.72156864f, 1f);
            }
            else
            {
                gameObject.GetComponent<UISprite>().spriteName = "chuangjian_button_2";
                gameObject.GetComponent<UIButton>().normalSprite = "chuangjian_button_2";
                icon.spriteName = GetCommonIconName();
                name.transform.localPosition = new Vector3(1.7f, -70, 0);
                name.color = Color.white;
            }
        }

        /// <summary>
        /// Icon used when selected; a heroType with no case here gets an empty sprite name.
        /// </summary>
        string GetSelectIconName()
        {
            switch (heroType)
            {
                case HeroType.Archer:
                    return "chuangjian_2_7";
                case HeroType.Knight:
                    return "chuangjian_2_5";
                case HeroType.Mage:
                    return "chuangjian_2_8";
                case HeroType.Warrior:
                    return "chuangjian_2_6";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Icon used when not selected, with the same empty fallback.
        /// </summary>
        string GetCommonIconName()
        {
            switch (heroType)
            {
                case HeroType.Archer:
                    return "chuangjian_2_3";
                case HeroType.Knight:
                    return "chuangjian_2_1";
                case HeroType.Mage:
                    return "chuangjian_2_4";
                case HeroType.Warrior:
                    return "chuangjian_2_2";
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}

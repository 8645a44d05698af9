/*
 * Lets the player type a code and press a button. Change sends the typed text to
 * EDActivityManager.SendChangeCode and then empties the input field.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo;
using IxdeZo.UI;
using XLua;

namespace IxdeZo.UI 
{
    [LuaCallCSharp]
    public class ChangeCodePageUI : BaseSecondPage
    {
        GameObject btn_get;

        UIInput input_changeCode;

        public void LoadContent()
        {
            btn_get = (MMUIHelper.FindDeepChild(gameObject, "btn_get")).gameObject;
            input_changeCode = MMUIHelper.FindDeepChild<UIInput>(gameObject, "input_changeCode");
            label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");
        }

        void Awake()
        {
            LoadContent();

            // Change takes the clicked GameObject as its argument but does not use it.
            UIEventListener.Get(btn_get).onClick = Change;

            ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_459");
        }

        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// Left empty: the page's only state is the input text.
        /// </summary>
        public override void RefreshUI()
        {
        }

        public void Change(GameObject btn)
        {
            Singleton<EDActivityManager>.Instance.SendChangeCode(input_changeCode.value);
            // The input is cleared right after sending, so a second click sends the empty string.
            input_changeCode.value = string.Empty;
        }
    }
}

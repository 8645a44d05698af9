/*
 * Keeps a UILabel's text in step with the localized text for its key. It listens on the
 * "Localization" channel from Start until OnDestroy and rewrites the text on each ChangeLanguage
 * message. OnEnable catches up when the current language differs from the one last applied.
 */
using System.Collections;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.Misc;
using UnityEngine;

namespace IxdeZo
{
    // 多语言文本
    [RequireComponent(typeof(UILabel))]
    public class UILocalLabel : MonoBehaviour
    {
        [SerializeField]
        private string _uniqueKey;

        private Language _lastLanguage;

        private UILabel _basedOnLabel;

        void Start()
        {
            MessageManager.Instance.AddListener(HandleOnLocalizationEvents, "Localization");
        }

        void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(HandleOnLocalizationEvents, "Localization");
        }

        void OnEnable()
        {
            // OnEnable runs before Start, so the label is fetched here before ReplaceText first
            // needs it.
            if (_basedOnLabel == null)
            {
                _basedOnLabel = this.GetComponent<UILabel>();
            }

            if (LocalizationHelper.Instance.CurLanguage != _lastLanguage)
            {
                ReplaceText();
            }
        }

        private void HandleOnLocalizationEvents(string key, Hashtable hash)
        {
            if (key == "ChangeLanguage")
            {
                ReplaceText();
            }
        }

        /// <summary>
        /// Also records the applied language, so a later OnEnable skips an unneeded rewrite.
        /// </summary>
        private void ReplaceText()
        {
            _basedOnLabel.text = LocalizationHelper.FormatString(_uniqueKey);
            _lastLanguage = LocalizationHelper.Instance.CurLanguage;
        }
    }
}

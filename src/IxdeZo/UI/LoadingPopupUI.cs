/*
 * Shows loading progress: it fills a bar from LoadProgressEvent callbacks, slides an effect along
 * the bar, prints a percentage and rotates hint texts. OnInitialize subscribes to the progress
 * event and builds the hint list, and OnDestroy unsubscribes. Each time the window opens, it
 * resets the bar and increments a "loginCount" counter in PlayerPrefs. The first two opens show
 * the first hint, later opens show a random one, and after that a random hint replaces it every
 * 4.5 seconds.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
namespace IxdeZo.UI
{
    public class LoadingPopupUI : MMUIBaseWindow
    {
        private UITexture curProgress;
        private Transform loadingBarEffect;

        private UILabel label_progress;
        private UILabel label_hint;

        /// <summary>
        /// Built in OnInitialize from nine localized keys; entry 0 is the hint shown on early
        /// opens.
        /// </summary>
        private string[] hintList;

        public override void LoadContent()
        {
            curProgress = MMUIHelper.FindDeepChild<UITexture>(gameObject, "curProgress");
            loadingBarEffect = MMUIHelper.FindDeepChild(curProgress.gameObject, "UI_denglu");
            label_progress = MMUIHelper.FindDeepChild<UILabel>(curProgress.gameObject, "label_progress");
            label_hint = MMUIHelper.FindDeepChild<UILabel>(curProgress.gameObject, "label_hint");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Singleton<LoadProgressEvent>.Instance.OnLoadProgress += HandleOnLoadProgress;

            hintList = new string[]
            {
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_15"),
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_16"),
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_17"),
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_18"),
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_19"),
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_20"),
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_21"),
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_22"),
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_23")
            };
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<LoadProgressEvent>.Instance.OnLoadProgress -= HandleOnLoadProgress;
        }

        private void HandleOnLoadProgress(float progress, string loadName)
        {
            // Maps raw progress 0..1 onto a fill of 0.1..0.95. For example, 0.5 gives a fill of
            // 0.525, the effect at x = -302 + 604 × 0.525 = 15.1, and a label of "50%", because
            // the label uses the raw value.
            float t_progress = 0.1f + 0.85f * progress;
            curProgress.fillAmount = t_progress;
            loadingBarEffect.localPosition = new Vector3(-302f + 604f * t_progress, 6.5f, 0);
            label_progress.text = string.Format("{0:0%}", progress);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Empties the bar on every open; the first progress callback then sets the fill to at
            // least 0.1.
            curProgress.fillAmount = 0.00f;
            // The counter starts at 1 on the first open and grows by one on each later open.
            if (PlayerPrefs.HasKey("loginCount"))
            {
                int l_count = PlayerPrefs.GetInt("loginCount");
                ++l_count;
                PlayerPrefs.SetInt("loginCount", l_count);
            }
            else
            {
                PlayerPrefs.SetInt("loginCount", 1);
            }

            // After the increment the count is at least 1, so counts 1 and 2 show the first hint
            // and counts from 3 upward show a random one.
            if (PlayerPrefs.HasKey("loginCount") && PlayerPrefs.GetInt("loginCount") > 2)
            {
                SetRandomHint();
            }
            else
            {
                SetFirstHint();
            }

            // Unity calls the method by its name string, first after 4.5 seconds and then every
            // 4.5 seconds.
            InvokeRepeating("SetRandomHint", 4.5f, 4.5f);
        }

        private void SetFirstHint()
        {
            int r_hint = 0;
            string l_hint = hintList[r_hint];

            label_hint.text = l_hint;
        }

        private void SetRandomHint()
        {
            // The integer Random.Range excludes its upper bound, so the index stays within
            // 0..Length-1; the same hint can come up twice in a row.
            int r_hint = Random.Range(0, hintList.Length);
            string l_hint = hintList[r_hint];

            label_hint.text = l_hint;
        }

    }
}

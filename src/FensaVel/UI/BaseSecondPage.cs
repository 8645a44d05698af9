// The game's base of a page shown inside a window (activity and friend pages): activity time text, help text, panel layer.
using System;
using IxdeZo;
using IxdeZo.Data;
using UnityEngine;

namespace FensaVel.UI
{
    public class BaseSecondPage : MonoBehaviour
    {
        /// <summary>The help text the page's help button shows.</summary>
        public string ActivityTips;

        /// <summary>The activity this page shows, as last given to SetActivityInfo.</summary>
        protected ActivityInfo Activity;

        protected UILabel label_timecount;
        protected GameObject btn_help;

        /// <summary>
        /// Shows the activity's time span in label_timecount (a begin date at or before year 1000
        /// means always open) and wires the page's help button to ActivityTips.
        /// </summary>
        public virtual void SetActivityInfo(ActivityInfo activity)
        {
            if (activity == null)
            {
                return;
            }
            Activity = activity;
            Transform help = MMUIHelper.FindDeepChild(gameObject, "btn_help");
            if (help != null)
            {
                btn_help = help.gameObject;
                UIEventListener.Get(btn_help).onClick = delegate (GameObject go)
                {
                    MessageHelper.ShowNormalText(ActivityTips, LocalizationHelper.FormatString("LOCAL_TEXT_CS_463"));
                };
            }
            if (label_timecount != null)
            {
                if (activity.BeginDate <= new DateTime(1000, 1, 1))
                {
                    label_timecount.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_12");
                }
                else
                {
                    label_timecount.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_13",
                        activity.BeginDate.ToString("MM月dd日HH點"), activity.EndDate.ToString("MM月dd日HH點"));
                }
            }
        }

        public virtual void RefreshUI()
        {
        }

        /// <summary>
        /// Puts the page's panels above the panel of the window that holds it, so the page draws
        /// over the window.
        /// </summary>
        public void SetPagePanelLayer()
        {
            MMUIBaseWindow window = GetComponentInParent<MMUIBaseWindow>();
            if (window == null || window.Panel == null)
            {
                return;
            }
            foreach (UIPanel pagePanel in GetComponentsInChildren<UIPanel>(true))
            {
                pagePanel.depth = window.Panel.depth + 1 + pagePanel.depth;
                pagePanel.sortingOrder = window.Panel.sortingOrder;
            }
        }
    }
}

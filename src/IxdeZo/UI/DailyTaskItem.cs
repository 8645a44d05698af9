/*
 * Shows one daily task as a reusable scroll-list row. Awake caches the child widgets, and
 * SetThisDailyTaskInfo stores a task and calls RefreshUI. RefreshUI writes the icon, the texts, a
 * reward line with liveness points and the progress, then toggles the go button, the claim button
 * and the finished marker. Clicking claim passes the task to the task manager, and clicking go
 * jumps by the task's jump key.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using XLua;

namespace IxdeZo.UI
{
    [LuaCallCSharp]
    public class DailyTaskItem : MonoBehaviour
    {
        private UILabel label_taskName;
        private UILabel label_des;
        private UILabel label_reward;
        private UISprite icon_dailyTask;

        private GameObject btn_go;
        private UILabel label_go;
        private GameObject btn_get;
        private GameObject bg_finish;


        [LuaCallCSharp]
        public class TaskItemData : LoopItemData
        {
            public DailyTaskInfo DailyTaskData;

            public TaskItemData(DailyTaskInfo task)
            {
                DailyTaskData = task;
            }
        }

        /// <summary>
        /// Set by SetThisDailyTaskInfo before RefreshUI; both click handlers read it when clicked,
        /// not when they are attached.
        /// </summary>
        private DailyTaskInfo thisDailyTaskInfo;
        // Use this for initialization
        void Awake()
        {
            LoadContent();
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void LoadContent()
        {
            label_taskName = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_taskName");
            label_des = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_des");
            label_reward = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_reward");
            icon_dailyTask = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "icon_dailyTask");

            btn_go = MMUIHelper.FindDeepChild(this.gameObject, "btn_go").gameObject;
            btn_get = MMUIHelper.FindDeepChild(this.gameObject, "btn_Get").gameObject;
            label_go = MMUIHelper.FindDeepChild<UILabel>(btn_go, "label_go");
            bg_finish = MMUIHelper.FindDeepChild(this.gameObject, "bg_finish").gameObject;
        }

        public void SetThisDailyTaskInfo(DailyTaskInfo task)
        {
            thisDailyTaskInfo = task;
            RefreshUI();
        }
        
        public void RefreshUI()
        {
            icon_dailyTask.spriteName = thisDailyTaskInfo.TaskIconString;
            label_taskName.text = thisDailyTaskInfo.LocalName;
            label_des.text = thisDailyTaskInfo.LocalDescription;
            // Only the first reward is formatted, together with the liveness amount, so RewardList
            // must hold at least one entry.
            label_reward.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_243", thisDailyTaskInfo.RewardList[0].ToString(), thisDailyTaskInfo.LivenessNum);

            // A completed but unclaimed task shows only the claim button, and a claimed task shows
            // only the finished marker. Any other task shows the go button with progress built
            // from current and target, such as 3 and 10 joined by a slash.
            if (thisDailyTaskInfo.IsCompleted && !thisDailyTaskInfo.IsReceived)
            {
                btn_go.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(true);
                bg_finish.gameObject.SetActive(false);
                UIEventListener.Get(btn_get).onClick = (go =>
                {
                    EDTaskManager.Instance.ReceiveTask(thisDailyTaskInfo);
                });
            }
            else if (thisDailyTaskInfo.IsReceived)
            {
                btn_go.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(false);
                bg_finish.gameObject.SetActive(true);
            }
            else if(!thisDailyTaskInfo.IsCompleted)
            {
                btn_go.gameObject.SetActive(true);
                bg_finish.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(false);

                // Current and target go to BuildString as they are, without the int cast and value
                // helper used for achievement rows.
                label_go.text = MMUIHelper.BuildString(thisDailyTaskInfo.CurrentValue, "/", thisDailyTaskInfo.TargetValue);
            }

            // The go handler is set on every refresh, whatever the state, and replaces the
            // previous one because onClick is assigned rather than added to.
            UIEventListener.Get(btn_go).onClick = (go =>
                {
                    JumpHelper.JumpTo(thisDailyTaskInfo.TaskJumpKey);
                });
        }
    }
}

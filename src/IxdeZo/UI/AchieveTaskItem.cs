/*
 * Shows one achievement task as a row in a scrolling list. Awake caches the child labels, sprite
 * and buttons once. SetThisTaskInfo stores a task and then has RefreshUI fill the texts and choose
 * whether the go button, the claim button or the finished marker is visible. Rows are reused, so
 * every refresh rebuilds all display state from the stored task.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using XLua;

namespace IxdeZo.UI
{
    [LuaCallCSharp]
    public class AchieveTaskItem : MonoBehaviour
    {
        private UILabel label_taskName;
        private UILabel label_des;
        private UILabel label_reward;
        private UISprite icon_achivementTask;

        private GameObject btn_go;
        private UILabel label_go;
        private GameObject btn_get;
        private GameObject bg_finish;


        /// <summary>
        /// Wraps one achievement task so the loop scroll view can carry it as generic item data.
        /// </summary>
        [LuaCallCSharp]
        public class TaskItemData : LoopItemData
        {
            public AchievementTaskInfo AchievementTaskData;

            public TaskItemData(AchievementTaskInfo task)
            {
                AchievementTaskData = task;
            }
        }

        /// <summary>
        /// RefreshUI reads this task, and the claim handler reads it at click time, so it must be
        /// set before RefreshUI runs.
        /// </summary>
        private AchievementTaskInfo thisAchievementTaskInfo;

        private void LoadContent()
        {
            label_taskName = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_taskName");
            label_des = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_des");
            label_reward = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_reward");
            icon_achivementTask = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "icon_achivementTask");

            btn_go = MMUIHelper.FindDeepChild(this.gameObject, "btn_go").gameObject;
            // The claim button is looked up as btn_Get, with a capital G, and label_go is searched
            // under btn_go rather than the whole row.
            btn_get = MMUIHelper.FindDeepChild(this.gameObject, "btn_Get").gameObject;
            label_go = MMUIHelper.FindDeepChild<UILabel>(btn_go, "label_go");
            bg_finish = MMUIHelper.FindDeepChild(this.gameObject, "bg_finish").gameObject;
            
        }

        private void Awake()
        {
            LoadContent();
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetThisTaskInfo(AchievementTaskInfo task)
        {
            thisAchievementTaskInfo = task;
            RefreshUI();
        }

        //更新界面
        public void RefreshUI()
        {
            icon_achivementTask.spriteName = thisAchievementTaskInfo.TaskIconString;
            label_taskName.text = thisAchievementTaskInfo.LocalName;
            label_des.text = thisAchievementTaskInfo.LocalDescription;
            // Only the first reward is shown, so the task needs at least one entry in RewardList.
            label_reward.text = MMUIHelper.BuildString(thisAchievementTaskInfo.RewardList[0].ToString());
            
            // An unclaimed completed task shows only the claim button, and any claimed task shows
            // only the finished marker; every other task reaches the last branch and shows the go
            // button with its progress.
            if (thisAchievementTaskInfo.IsCompleted && !thisAchievementTaskInfo.IsReceived)
            {
                btn_go.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(true);
                // Assigning onClick replaces the handler from an earlier refresh, and the lambda
                // reads the field when clicked, so a reused row claims whatever task it holds at
                // that moment.
                UIEventListener.Get(btn_get).onClick = (go =>
                {
                    EDTaskManager.Instance.ReceiveTask(thisAchievementTaskInfo);
                });
                
                bg_finish.gameObject.SetActive(false);
            }
            else if (thisAchievementTaskInfo.IsReceived)
            {
                btn_go.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(false);
                bg_finish.gameObject.SetActive(true);
            }
            else if (!thisAchievementTaskInfo.IsCompleted)
            {
                btn_go.gameObject.SetActive(true);
                bg_finish.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(false);

                // PvP rank tasks show the current value through a localized format string, while
                // other tasks show current over target, each cast to int first.
                if (thisAchievementTaskInfo.TaskTypeKey == TaskType.PvpRank)
                {
                    label_go.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_237", thisAchievementTaskInfo.CurrentValue.ToString());
                }
                else
                {
                 label_go.text = MMUIHelper.BuildString(TaskDataHelper.TaskValueStringHelper((int)thisAchievementTaskInfo.CurrentValue), "/", TaskDataHelper.TaskValueStringHelper((int)thisAchievementTaskInfo.TargetValue));
                }
            }
        }
    }
}

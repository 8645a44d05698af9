/*
 * Fills the achievement page's loop scroll view. RefreshDailyTask sorts the manager's current
 * achievement tasks, wraps each one as item data and resets the view. The view then calls
 * OnInitDailyTasklData to bind each row it shows to its task.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class AchieveTaskPageUI : MonoBehaviour
    {
        private LoopScrollView achievementTaskScrollView;


        void Awake()
        {
            LoadContent();
        }

        private void LoadContent()
        {
            achievementTaskScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "contentPanel");
        }

        public void RefreshUI()
        {
            RefreshDailyTask();
        }

        public void RefreshDailyTask()
        {
            List<LoopItemData> temp = new List<LoopItemData>();
            List<AchievementTaskInfo> taskInfos = EDTaskManager.Instance.CurrentAchivementTaskInfo;

            // List.Sort works in place, so this reorders the manager's own list rather than a
            // copy.
            taskInfos.Sort(new IxdeZo.Data.TaskStateComparator<AchievementTaskInfo>());

            for (int i = 0; i < taskInfos.Count; i++)
            {
                AchieveTaskItem.TaskItemData taskItemData = new AchieveTaskItem.TaskItemData(taskInfos[i]);
                temp.Add(taskItemData);
            }

            achievementTaskScrollView.CommonInitOrReset(temp, OnInitDailyTasklData);
        }

        private void OnInitDailyTasklData(LoopItemObject dailytask, LoopItemData itemData)
        {
            // The as-cast yields null for item data of any other type, and the next access would
            // then fail.
            AchieveTaskItem.TaskItemData tData = itemData as AchieveTaskItem.TaskItemData;
            AchieveTaskItem taskUIItem = dailytask.widget.GetComponent<AchieveTaskItem>();

            taskUIItem.SetThisTaskInfo(tData.AchievementTaskData);
        }
    }
}

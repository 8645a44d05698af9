/*
 * Displays one upgrade task as a row of a looping scroll view. SetThisTaskInfo receives each task,
 * stores it, and redraws the name, the clamped progress and either the go or the finished button.
 * Awake caches the child widgets, so a row can be filled as soon as it exists.
 */
using FensaVel.UI;
using UnityEngine;
using Data = IxdeZo.Data;

namespace IxdeZo.UI
{
    public class UpgradeTaskItem : MonoBehaviour
    {
        UILabel label_name;
        UILabel label_process;

        GameObject btn_go;
        GameObject btn_finish;

        Data.UpgradeTaskInfo thisTaskInfo;

        public class TaskItemData : LoopItemData
        {
            public Data.UpgradeTaskInfo UpgradeTaskData;

            public TaskItemData(Data.UpgradeTaskInfo task)
            {
                UpgradeTaskData = task;
            }
        }

        void Awake()
        {
            LoadContent();
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public void SetThisTaskInfo(Data.UpgradeTaskInfo task)
        {
            thisTaskInfo = task;
            RefreshUI();
        }

        public void LoadContent()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_name");
            label_process = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_process");

            btn_go = MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
            btn_finish = MMUIHelper.FindDeepChild(gameObject, "btn_finish").gameObject;
        }

        public void RefreshUI()
        {
            // The handler is replaced on every refresh and reads the field at click time, so a
            // reused row jumps to the task it currently shows.
            UIEventListener.Get(btn_go).onClick = (go) =>
            {
                Data.JumpHelper.JumpTo(thisTaskInfo.TaskJumpKey);
            };

            label_name.text = thisTaskInfo.LocalDescription;
            // Progress is capped at the target, so 12 of 10 shows "10/10".
            int showProcess = (int)((int)thisTaskInfo.CurrentValue > (int)thisTaskInfo.TargetValue ? thisTaskInfo.TargetValue : thisTaskInfo.CurrentValue);
            label_process.text = MMUIHelper.BuildString(showProcess, "/", thisTaskInfo.TargetValue);

            // Received tasks show only the finish button, and all others show only the go button.
            if (thisTaskInfo.IsReceived)
            {
                btn_finish.gameObject.SetActive(true);
                btn_go.gameObject.SetActive(false);
            }
            else
            {
                btn_finish.gameObject.SetActive(false);
                btn_go.gameObject.SetActive(true);
            }
        }
    }
}

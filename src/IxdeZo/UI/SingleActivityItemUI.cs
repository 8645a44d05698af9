/*
 * Shows one activity reward row inside a looping scroll list. Page classes wrap each
 * ActivityDetailInfo in ActivityItemData, and their scroll callback calls SetThisActivity on the
 * row's component, which stores the detail and redraws the row. Awake must run first, because it
 * caches the child widgets that RefreshUI writes to and wires the claim button. A click on claim
 * passes the stored detail to EDActivityManager.TryGetReward. The row redraws only when
 * SetThisActivity or RefreshUI is called again.
 */
namespace IxdeZo.UI
{
	using UnityEngine;
	using FensaVel.UI;
	using IxdeZo;
	using IxdeZo.Data;

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public class SingleActivityItemUI : MonoBehaviour
	{
        /// <summary>
        /// Carries one detail through the loop scroll view, so that the item callback can cast the
        /// data back and bind it to a reused row.
        /// </summary>
        public class ActivityItemData : LoopItemData
        {
            public ActivityDetailInfo thisActivityDetail;
            public ActivityItemData(ActivityDetailInfo activity)
            {
                thisActivityDetail = activity;
            }
        }

        //显示文本数据
        private UILabel label_name;
        //领取按钮
        private GameObject btn_get;
        //前往按钮
        private GameObject btn_go;
        //进度
        private UILabel label_process;
        //完成按钮
        private GameObject btn_finish;
        //奖励面板
        private RewardPanelHelper rewardPanel;
        private ActivityDetailInfo thisActivityDetail;

        private void LoadContent()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            btn_get =  MMUIHelper.FindDeepChild(gameObject, "btn_get").gameObject;
            btn_go = MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
            label_process = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_process");
            btn_finish = MMUIHelper.FindDeepChild(gameObject, "btn_finish").gameObject;
            rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject, "rewardPanel");
        }

        private void Awake()
        {
            LoadContent();
            UIEventListener.Get(btn_get).onClick = GetReward;
        }

        public void SetThisActivity(ActivityDetailInfo activity)
        {
            thisActivityDetail = activity;
            RefreshUI();
        }

        //刷新界面
        public void RefreshUI()
        {
            label_name.text = thisActivityDetail.DetailDes;
            rewardPanel.SetCurrentReward(thisActivityDetail.RewardList);
            // label_process is the only child checked for null, so a row prefab may leave out the
            // progress label. The text is built from CurrentValue, "/" and TargetValue, so 3 of 10
            // reads 3/10.
            if(label_process != null)
                label_process.text = MMUIHelper.BuildString(thisActivityDetail.CurrentValue, "/", thisActivityDetail.TargetValue);
            // There are three button states. COMPLETE_AND_RECEIVED shows only the finished marker,
            // COMPLETE_BUT_NOT_RECEIVED shows only claim, and any other status shows only go.
            if (thisActivityDetail.Status == ActivityDetailStatus.COMPLETE_AND_RECEIVED)
            {
                btn_finish.gameObject.SetActive(true);
                btn_go.SetActive(false);
                btn_get.SetActive(false);
            }
            else
            {
                bool isComplete = thisActivityDetail.Status == ActivityDetailStatus.COMPLETE_BUT_NOT_RECEIVED;
                btn_go.SetActive(!isComplete);
                btn_get.SetActive(isComplete);
                btn_finish.SetActive(false);
            }

        }

        //领取
        public void GetReward(GameObject btn)
        {
           Singleton<EDActivityManager>.Instance.TryGetReward(thisActivityDetail);
        }
	}
}

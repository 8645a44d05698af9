/*
 * Displays one invited-friend reward row in a scroll list. The list page wraps each
 * FBInvitedRewardInfo in a FriendRewardData, and its init callback passes the reward to SetReward,
 * which stores it and redraws. Awake must run first, because it finds the child widgets by name
 * and binds the claim button. RefreshUI and ReceiveReward both read the stored reward, so
 * SetReward has to come before either of them. Claiming is handed to FbFriendsManager, and
 * ReceiveReward itself redraws nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using FensaVel.UI;
using IxdeZo.Data;


public class FriendRewardItemUI:MonoBehaviour
{

    private GameObject btn_Get;
    private GameObject bg_finish;
    private GameObject btn_go;
    private UILabel label_go;

    private UILabel label_taskName;
    private UILabel label_reward;

	private FBInvitedRewardInfo thisReward;
    public class FriendRewardData : LoopItemData
    {       
		public FBInvitedRewardInfo thisRewardInfo;

		public FriendRewardData(FBInvitedRewardInfo reward)
        {
            thisRewardInfo = reward;
        }
    }

    void Awake()
    {
        LoadContent();

        UIEventListener.Get(btn_Get).onClick = ReceiveReward;
    }

    private void LoadContent()
    {
        btn_Get = MMUIHelper.FindDeepChild(this.gameObject, "btn_Get").gameObject;
        bg_finish = MMUIHelper.FindDeepChild(this.gameObject, "bg_finish").gameObject;
        btn_go = MMUIHelper.FindDeepChild(this.gameObject, "btn_go").gameObject; 
        label_go = MMUIHelper.FindDeepChild<UILabel>(btn_go, "label_go");
        label_taskName = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_taskName");
        label_reward = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_reward");
    }
    /// <summary>
    /// 初始化物体.
    /// </summary>
    public void SetReward(FBInvitedRewardInfo reward)
    {
        thisReward = reward;
        RefreshUI();
    }


    /// <summary>
    /// 刷新界面.
    /// </summary>
    public void RefreshUI()
    {
        label_taskName.text = thisReward.DetailDes;
        // Only the first reward entry's value is shown, so RewardList needs at least one element
        // or this line throws.
        label_reward.text = "獲得鑽石" + thisReward.RewardList[0].Value.ToString();


        if (thisReward.IsReceived)
        {
            btn_go.SetActive(false);
            btn_Get.SetActive(false);
            bg_finish.SetActive(true);
        }
        else
        {
            bg_finish.SetActive(false);
            // A reward that is completed but not yet received shows the claim button. One still in
            // progress shows the go button with a current/target label, e.g. "3/5".
            btn_Get.SetActive(thisReward.IsCompleted);
            btn_go.SetActive(!thisReward.IsCompleted);
            label_go.text = thisReward.CurrentValue.ToString() + "/" + thisReward.TargetValue.ToString();
        }

    }

    public void ReceiveReward(GameObject btn)
    {
		Singleton<FbFriendsManager>.Instance.GetReward(thisReward);
    }

}

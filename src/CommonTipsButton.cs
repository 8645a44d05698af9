/*
 * Stores a reward and shows the common reward tips for it when this object is clicked.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo;
using IxdeZo.UI;

    public class CommonTipsButton :MonoBehaviour
    {
        CommonRewardData thisCommonReward;

        public void SetThisCommonReward(CommonRewardData reward)
        {
            thisCommonReward = reward;
        }

	    /// <summary>
	    /// Shows the reward passed to the last SetThisCommonReward call.
	    /// </summary>
	    void OnClick()
        {
          RewardHelper.ShowCommonRewardTips(thisCommonReward);
        }

    }

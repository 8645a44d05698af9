/*
 * Drives one milestone chest in an activity reward row. Awake finds the count label, chest sprite
 * and highlight sprite by child name. SetChestInfo stores the detail record, makes the chest
 * draggable with its scroll view, hooks the click and redraws. Clicking a claimable chest asks the
 * activity manager for the reward; any other status opens a popup listing the rewards.
 */
using UnityEngine;

using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;


public class ActivityChestHelper : MonoBehaviour
{
    public int Id;
    private UILabel label_fight;

    private UISprite Chest;

    private ActivityDetailInfo _chestDetailInfo;
	//可领取
    private UISprite activeSpine;

    private void Awake()
    {
        LoadContent();
    }

    private void LoadContent()
    {
        label_fight = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fight");

        Chest = MMUIHelper.FindDeepChild<UISprite>(gameObject,"Chest");
		activeSpine = MMUIHelper.FindDeepChild<UISprite>(gameObject,"activeSpine");
    }

    public void SetChestInfo(ActivityDetailInfo chestDetail)
    {
        _chestDetailInfo = chestDetail;

        // The component is added only when absent, so calling SetChestInfo again on the same chest
        // does not stack drag forwarders.
        if (GetComponent<UIDragScrollView>() == null)
        {
            gameObject.AddComponent<UIDragScrollView>();
        }
		// Plain assignment replaces any earlier click handler instead of adding another.
		UIEventListener.Get(gameObject).onClick = ShowTips;

        RefreshUI();
    }

    void ShowTips(GameObject btn)
    {
        if (_chestDetailInfo.Status != ActivityDetailStatus.COMPLETE_BUT_NOT_RECEIVED)
        {
            MMUIManager.Instance.OpenWindow("ChestHintPopup",MMUIHelper.Hash("RewardList",_chestDetailInfo.RewardList));           
        }
        else
        {
            EDActivityManager.Instance.TryGetReward(_chestDetailInfo);
			// RefreshUI reads the same record again, so the chest changes only if TryGetReward
			// updated that record.
			RefreshUI();
        }
    }

    public void RefreshUI()
    {
        label_fight.text = _chestDetailInfo.TargetValue.ToString();

        // A status not listed here leaves the sprite and highlight as they were.
        switch (_chestDetailInfo.Status)
        {
            case ActivityDetailStatus.FINISHED:
                // Claimed chests use the "_2" variant: Id 3 gives "4.6_xiang_3_2", while the other
                // two statuses give "4.6_xiang_3".
                Chest.spriteName = "4.6_xiang_" + Id.ToString() + "_2";
				activeSpine.gameObject.SetActive(false);
                break;
            case ActivityDetailStatus.COMPLETE_BUT_NOT_RECEIVED:
                Chest.spriteName = "4.6_xiang_" + Id.ToString();
                activeSpine.gameObject.SetActive(true);
                break;
            case ActivityDetailStatus.NOT_COMPLETE:
                Chest.spriteName = "4.6_xiang_" + Id.ToString();
				activeSpine.gameObject.SetActive(false);
                break;
        }
    }
}

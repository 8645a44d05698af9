/*
 * A second-level page that lists invited-friend rewards in a LoopScrollView. RefreshUI rebuilds
 * the list from FbFriendsManager.InvitedRewardList and wraps each entry in
 * FriendRewardItemUI.FriendRewardData. The scroll view then calls OnInitFriendslData for each row
 * widget, which hands that entry to the row's FriendRewardItemUI through SetReward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Stage;
using IxdeZo.Data;
/// <summary>
/// 邀请FB好友奖励界面
/// </summary>
public class GiftFriendPageUI : BaseSecondPage
{


    private LoopScrollView content;

    private GameObject btn_back;





    void Awake()
    {
        this.LoadContent();
        UIEventListener.Get(btn_back).onClick = this.ClosePage;
    }

    private void LoadContent()
    {
        content = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "content");

        btn_back = MMUIHelper.FindDeepChild(this.gameObject, "btn_back").gameObject;

    }
    public override void RefreshUI()
    {
        RefreshFriendsList();
    }



    /// <summary>
    /// Back leaves the whole friends window, not just this page, and opens the castle window in its
    /// place.
    /// </summary>
    private void ClosePage(GameObject btn)
    {
        Singleton<MMUIManager>.Instance.CloseWindow("FriendsWindow");
        Singleton<MMUIManager>.Instance.OpenWindow("CastleWindow");
    }


    

	private void RefreshFriendsList()
	{
		
		List<LoopItemData> listMonthCardInfo = new List<LoopItemData>();
		List<FBInvitedRewardInfo> tempList = new List<FBInvitedRewardInfo>();
		tempList = Singleton<FbFriendsManager>.Instance.InvitedRewardList;

		for (int i = 0; i < tempList.Count; i++)
		{
			FriendRewardItemUI.FriendRewardData data = new FriendRewardItemUI.FriendRewardData(tempList[i]);
			listMonthCardInfo.Add(data);
		}
		// Each rebuild passes the full list again, so a row's claimed or completed state updates
		// only when RefreshUI runs.
		this.content.CommonInitOrReset(listMonthCardInfo, this.OnInitFriendslData);
	}
	
	private void OnInitFriendslData(LoopItemObject friend, LoopItemData itemData)
	{
		FriendRewardItemUI.FriendRewardData tempData = itemData as FriendRewardItemUI.FriendRewardData;
		FriendRewardItemUI tempInfo = friend.widget.GetComponent<FriendRewardItemUI>();
		tempInfo.SetReward(tempData.thisRewardInfo);
	}

}

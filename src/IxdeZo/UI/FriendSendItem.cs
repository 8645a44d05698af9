/*
 * A friend row for sending friend requests, built on BaseFriendsItem. It adds a send button and an
 * already-applied marker, and RefreshUI shows exactly one of them according to
 * thisFriendInfo.IsApply.
 */
using UnityEngine;
using UnityEngine.UI;
using FensaVel.UI;
using IxdeZo.Data;


namespace IxdeZo.UI
{
    public class FriendSendItem : BaseFriendsItem
    {
        private GameObject btn_send;
        private GameObject btn_isApply;

        protected override void LoadContent()
        {
            base.LoadContent();
            btn_send = MMUIHelper.FindDeepChild(this.gameObject, "btn_send").gameObject;
            btn_isApply = MMUIHelper.FindDeepChild(this.gameObject, "btn_isApply").gameObject;
        }

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_send).onClick = this.SendFriendApply;

			// The row itself becomes clickable, showing the friend's simple info, only when its
			// object carries a UIButton.
			if(GetComponent<UIButton>() != null)
				UIEventListener.Get(this.gameObject).onClick = delegate(GameObject go) {

					Singleton<FriendsManager>.Instance.ShowSimpleInfo(thisFriendInfo);
				};
        }

        public override void RefreshUI()
        {
            base.RefreshUI();
            //状态	
            btn_isApply.SetActive(thisFriendInfo.IsApply);
            btn_send.SetActive(!thisFriendInfo.IsApply);
        }

        public void SendFriendApply(GameObject btn)
        {
            // This only sends the request. The buttons change the next time RefreshUI runs with
            // updated data.
            Singleton<FriendsManager>.Instance.SendFriendRequest(thisFriendInfo);
        }
    }
}

// A row of the friend list: the friend's card; in delete mode a tick that puts the friend on (or off) the list to delete.
using System;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The row keeps no selection of its own. What is ticked lives in
    /// FriendListPageUI.tempDeleteList, a static list that every row reads and writes.
    /// </summary>
    public class FriendInfoItem : BaseFriendsItem
    {
        /// <summary>
        /// Data for one row of the looped list: the friend and a flag for delete mode.
        /// </summary>
        public class NormalFriendData : LoopItemData
        {
            public FriendInfo thisFriendInfo;
            public bool IsDeleting;

            public NormalFriendData(FriendInfo friend)
            {
                thisFriendInfo = friend;
            }
        }

        private GameObject btn_select;
        private GameObject tick;
        /// <summary>
        /// Set by SetHeroInfo. While it is true, a tap on the row does nothing and only btn_select
        /// acts.
        /// </summary>
        private bool isDeleting;
        private Action onSelectChanged;

        protected override void LoadContent()
        {
            base.LoadContent();
            btn_select = MMUIHelper.FindDeepChild(gameObject, "btn_select").gameObject;
            // The tick is looked up under btn_select, not under the row.
            tick = MMUIHelper.FindDeepChild(btn_select, "tick").gameObject;
        }

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_select).onClick = ToggleSelect;
            UIEventListener.Get(gameObject).onClick = go =>
            {
                // In delete mode, tapping the row itself opens nothing.
                if (!isDeleting)
                {
                    Singleton<FriendsManager>.Instance.ShowSimpleInfo(thisFriendInfo);
                }
            };
        }

        /// <summary>
        /// The mode and the callback are stored before the friend data is set.
        /// </summary>
        public void SetHeroInfo(FriendInfo friend, bool deleting, Action onSelect)
        {
            isDeleting = deleting;
            onSelectChanged = onSelect;
            SetFriendInfo(friend);
        }

        public override void RefreshUI()
        {
            base.RefreshUI();
            btn_select.SetActive(isDeleting);
            // The tick is read from the shared list, so a row drawn again for the same friend
            // shows the same choice.
            tick.SetActive(FriendListPageUI.tempDeleteList.Contains(thisFriendInfo));
        }

        /// <summary>
        /// Adds the friend if absent and removes it if present, so this path never lists a friend
        /// twice. Then it shows the tick again from the list and tells the page through the
        /// callback, if one was given.
        /// </summary>
        private void ToggleSelect(GameObject btn)
        {
            if (FriendListPageUI.tempDeleteList.Contains(thisFriendInfo))
            {
                FriendListPageUI.tempDeleteList.Remove(thisFriendInfo);
            }
            else
            {
                FriendListPageUI.tempDeleteList.Add(thisFriendInfo);
            }
            tick.SetActive(FriendListPageUI.tempDeleteList.Contains(thisFriendInfo));
            if (onSelectChanged != null)
            {
                onSelectChanged();
            }
        }
    }
}

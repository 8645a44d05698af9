/*
 * Teammate picker window. On open it shows the local player's own row, the current teammate or an
 * empty slot, and a scrolling list of eligible players. It listens on the "Data" message type from
 * OnInitialize until OnDestroy, and redraws the top rows when a "selectTeamMate" event arrives
 * while it is active. RefreshFriends builds the list once per opening, keeps only players at most
 * ten levels above the current hero, and orders them with TeamPlayerItemInfo.FriendComparer.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using System.Collections.Generic;
using FensaVel.UI;


namespace IxdeZo.UI
{
    using Obj = System.Object;

    public class TeamPlayerPopup : FensaVel.UI.MMUIBaseWindow
    {
        LoopScrollView friendPanel;

        GameObject btn_close;

        GameObject myItem;

        GameObject myTeamMateItem;

        GameObject emptyTeammate;

        /// <summary>
        /// Listeners are keyed by message type. OnDestroy removes this one with the same "Data"
        /// type, so the two must match.
        /// </summary>
        public void Register(string type)
        {
            MessageManager.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, System.Collections.Hashtable hash)
        {
            switch (key)
            {
                case "selectTeamMate":
                    // Events that arrive while the window is inactive are ignored; OnWindowOpen
                    // redraws in any case.
                    if (this.gameObject.activeSelf)
                    {
                        RefreshUI();
                    }
                    break;
            }
        }

        public override void LoadContent()
        {
            friendPanel = FensaVel.UI.MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "friendPanel");
            btn_close = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_close").gameObject;
            myItem = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "myItem").gameObject;
            myTeamMateItem = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "myTeamMateItem").gameObject;
            emptyTeammate = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "emptyTeammate").gameObject;

        }

        /// <summary>
        /// Listener registration and the close-button wiring happen here, once per window instance
        /// rather than on each opening.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();

            Register("Data");

            UIEventListener.Get(btn_close).onClick = ClosePage;
        }

        void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("TeamPlayerPopup");
        }


        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
            RefreshFriends();
        }

        public void RefreshUI()
        {

            // The local player is wrapped as a FriendInfo so the same MyTeamItemUI row type can
            // show both the player and the teammate.
            var myfriend = new FriendInfo(User.Me.CurHero.HeroUUID,
                        User.Me.CurHero.UserHeroName,
                        User.Me.CurHero.HeroType,
                        (int)User.Me.CurHero.TotalPower,
                        (int)User.Me.CurHero.CurLevel,
                        System.DateTime.Now,
                        (int)MonthCardManager.Instance.CurrentUserType - 1,
                        (int)PrivilegeManager.Instance.UserPrivilege,
                        (int)UpgradeManager.Instance.currentLevel);

            myItem.GetComponent<MyTeamItemUI>().SetThisFriendInfo(myfriend);

            // A teammate with zero Power counts as no teammate and shows the empty slot.
            if (SecretStageManager.Instance.MyTeammate == null || SecretStageManager.Instance.MyTeammate.Power == 0)
            {
                myTeamMateItem.SetActive(false);
                emptyTeammate.gameObject.SetActive(true);
            }
            else
            {
                emptyTeammate.SetActive(false);
                myTeamMateItem.SetActive(true);
                myTeamMateItem.GetComponent<MyTeamItemUI>().SetThisFriendInfo(SecretStageManager.Instance.MyTeammate);
            }

        }


        public void RefreshFriends()
        {
            List<LoopItemData> monsterNameList = new List<LoopItemData>();

            List<FriendInfo> friendList = new List<FriendInfo>();
            // Level cap example: at hero level 30, anyone up to level 40 qualifies. Lower levels
            // are never excluded.
            List<FriendInfo> currentFriendList = FriendsManager.Instance.FriendsList.FindAll(t => t.CurLevel <= User.Me.CurHero.CurLevel + 10);
            // With no eligible friends, the list holds only recommended players. Otherwise it
            // holds the friends plus at most the first three eligible recommendations; 5
            // recommended adds 3, and 2 recommended adds 2.
            if (currentFriendList == null || currentFriendList.Count == 0)
            {
                friendList = FriendsManager.Instance.RecommendFriendList.FindAll(t => t.CurLevel <= User.Me.CurHero.CurLevel + 10);
            }
            else
            {
                // FindAll returns a new list, so adding recommendations here leaves
                // FriendsManager's list unchanged.
                friendList = currentFriendList;
                List<FriendInfo> recFriend =  FriendsManager.Instance.RecommendFriendList.FindAll(t => t.CurLevel <= User.Me.CurHero.CurLevel + 10);

                int num = recFriend.Count >= 3 ? 3 : recFriend.Count;
                for (int i = 0; i < num; i++)
                {
                    friendList.Add(recFriend[i]);
                }
            }
         

            // 友好度，战力，按照从大到小排列
            friendList.Sort(new TeamPlayerItemInfo.FriendComparer());

            for (int i = 0; i < friendList.Count; i++)
            {
                TeamPlayerItemInfo.TeamPlayerItemData itemdata = new TeamPlayerItemInfo.TeamPlayerItemData(friendList[i]);
                monsterNameList.Add(itemdata);
            }
            // Each row is filled through OnInitFriendslData, which unwraps the item data and binds
            // it to that row's TeamPlayerItemInfo.
            friendPanel.CommonInitOrReset(monsterNameList, OnInitFriendslData);

        }

        void OnInitFriendslData(LoopItemObject friend, LoopItemData itemData)
        {
            // Every item passed in was built by RefreshFriends as a TeamPlayerItemData, so this
            // cast matches.
            var data = itemData as TeamPlayerItemInfo.TeamPlayerItemData;

            var companyUI = friend.widget.GetComponent<TeamPlayerItemInfo>();


            companyUI.SetThisFriendInfo(data.thisFriend);
        }
    }

}

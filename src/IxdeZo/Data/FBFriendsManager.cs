/*
 * Manages Facebook friend invites. It fetches invitable friends through the SDK bridge, records
 * who was invited and how many, and tracks invite rewards whose progress is that count.
 * SendFriendRequest stores the chosen friend, and InvideFriendCallBack later uses it, so an invite
 * must be sent before its callback runs. A daily server refresh or an account reset clears the
 * invited names, and every change is saved both locally and to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    public class FbFriendsManager : Singleton<FbFriendsManager>
    {
        /// <summary>
        /// Holds the friend whose invite is pending between SendFriendRequest and
        /// InvideFriendCallBack; a second request before the callback replaces it.
        /// </summary>
        private FbFriendsInfo tempFriend { get; set; }

        /// <summary>
        /// Total of successful invites; Refresh copies it into every reward, and GoRefresh leaves
        /// it unchanged.
        /// </summary>
        public int InvitedNum;

        public List<string> invitedList = new List<string>();

        public List<FbFriendsInfo> FbFriendsList = new List<FbFriendsInfo>();

        public Dictionary<string, Texture2D> iconDic = new Dictionary<string, Texture2D>();

        public List<FBInvitedRewardInfo> InvitedRewardList = new List<FBInvitedRewardInfo>();

        public void AskForFbFriends()
        {
            BrateZoSDKBrige.GetInvitableFriends();
        }


        /// <summary>
        /// Both the daily server refresh and an account reset with needRefreshFb set lead to
        /// GoRefresh.
        /// </summary>
        [SingletonData("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += GoRefresh;
            Singleton<AccountManager>.Instance.ResetEvent += LoadResetData;
        }

        [SingletonData("Init", new string[]
        {
            "IxdeZo.Data.ItemManager.InitLocalData",
            "IxdeZo.Data.EquipManager.InitLocalData",
            "IxdeZo.Data.GeniusManager.InitLocalData",
            "IxdeZo.Data.JewelManager.InitLocalData",
            "IxdeZo.Data.PetManager.InitLocalData",
            "IxdeZo.Data.FashionManager.InitLocalData"
        })]
        public override void InitLocalData()
        {
            // Clearing first stops a repeated call from duplicating rewards; LoadFromServer later
            // matches saved IDs against this list, so it must be filled before that.
            InvitedRewardList.Clear();
            foreach (var item in MonoSingleton<LocalData>.Instance.InvitedRewardList)
            {
                InvitedRewardList.Add(new FBInvitedRewardInfo(item));
            }
        }

        public void LoadResetData(JsonData data)
        {
            // A refresh happens only when the key is present and its value is true.
            if (data.ContainsKey("needRefreshFb"))
            {
                var isRefresh = (bool) data["needRefreshFb"];
                if (isRefresh)
                    GoRefresh();
            }
        }

        public void GoRefresh()
        {
            // Only the names are cleared, so the invite count and claimed rewards survive the
            // daily reset; the cleared state is saved at once.
            invitedList.Clear();
            Save();
        }

        public void Refresh()
        {
            // For example, with InvitedNum 3 every reward's CurrentValue becomes 3, whatever its
            // target.
            foreach (var item in InvitedRewardList)
            {
                item.CurrentValue = InvitedNum;
            }
        }

        public void GetReward(FBInvitedRewardInfo inviteReward)
        {
            inviteReward.GetReward();
            // The event is raised after the reward is marked, so listeners see the updated state
            // before it is saved.
            Singleton<MessageManager>.Instance.CastEvent("Data", "GetFbReward");
            Save();
        }

        public void GetFriendsListSuccess(string data)
        {
            // Each response replaces the whole list; data is a JSON array with one FbFriendsInfo
            // per element.
            FbFriendsList.Clear();
            var list = JsonHelper.JsonToClasses<JsonData>(data);
            foreach (var js in list)
            {
                FbFriendsList.Add(new FbFriendsInfo(js));
            }
            Singleton<MessageManager>.Instance.CastEvent("Data", "getFbFriends");
        }

        public void InvideFriendCallBack(string data)
        {
            // Records the pending friend's name, clears the pending slot, counts the invite and
            // pushes the new count into the rewards. It then saves, notifies listeners and shows a
            // success message.
            invitedList.Add(tempFriend.Name);
            tempFriend = null;
            InvitedNum++;
            Refresh();
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "InviteFbFriend");
            MessageHelper.ShowShortMessage("fb好友邀请成功！");
        }

        public void SendFriendRequest(FbFriendsInfo friend)
        {
            tempFriend = friend;
            BrateZoSDKBrige.InviteFriend(friend.Id.ToString());
        }

        public void Save()
        {
            // The name list is stored as a JSON string inside the save data, and LoadFromServer
            // parses it back into separate names.
            var tmpdata = new FbFriendsSaveData
            {
                InvitedNum = InvitedNum,
                InvitedFriendsList = JsonHelper.Serialize(invitedList)
            };

            LocalSaveDataManager.Instance.SaveHeroData("InvitedFriend", tmpdata);
            var listdata = new List<FBInviteSaveData>();
            foreach (var item in InvitedRewardList)
            {
                listdata.Add(item.GetSaveData());
            }
            Singleton<ServerDataManager>.Instance.SaveFbFriendsReward(tmpdata, listdata);
        }

        public void LoadFromServer(JsonData json)
        {
            if (json.ContainsKey("InvitedFriend"))
            {
                // InvitedRewardInfo is read only when InvitedFriend exists. Rewards are matched by
                // Id, and only their received flags are restored.
                var data = JsonHelper.Deserialize<FbFriendsSaveData>(json["InvitedFriend"].ToString());
                InvitedNum = data.InvitedNum;
                invitedList.Clear();
                var list = JsonHelper.JsonToClasses<JsonData>(data.InvitedFriendsList);
                foreach (var item in list)
                {
                    invitedList.Add(item.ToString());
                }
                var Data = JsonHelper.JsonToClasses<FBInviteSaveData>(json["InvitedRewardInfo"].ToString());
                foreach (var iteam in Data)
                {
                    InvitedRewardList.Find(t => t.Id == iteam.ID).IsReceived = iteam.IsReceived;
                }
            }

        }
    }
}

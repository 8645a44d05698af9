/*
 * Holds one friend's id, name and picture address read from JSON, plus a download flag. Two
 * constructors read two key layouts: short lowercase keys, or keys named after this class's own
 * fields. HasInvited checks FbFriendsManager's invited list by name.
 */
using LitJson;

namespace IxdeZo.Data
{
    public class FbFriendsSaveData
    {
        public int InvitedNum;
        public string InvitedFriendsList;
    }

    public class FbFriendsInfo
    {
        public string Id;
        public string Name;
        public string IconAddress;
        public bool HasInvited
        {
            get
            {
                // Matching uses Name, not Id, so two friends with the same name report the same
                // state.
                var data = Singleton<FbFriendsManager>.Instance.invitedList.Find(X => X == Name);
                return data != null;
            }
        }
        public bool isDownLoad;

        public FbFriendsInfo(JsonData data)
        {
            Id = data["id"].ToString();
            Name = data["name"].ToString();
            IconAddress = data["pic"].ToString();
            isDownLoad = false;
        }

        /// <summary>
        /// A call with only the JSON resolves to the first constructor, so this one is reached only
        /// when the second argument is passed.
        /// </summary>
        public FbFriendsInfo(JsonData data,string a="")
        {
            Id = data["Id"].ToString();
            Name = data["Name"].ToString();
            IconAddress = data["IconAddress"].ToString();
            isDownLoad = (bool)data["isDownLoad"];
        }

        /// <summary>
        /// Shallow clone; all fields are strings or a bool, so the copy can be changed
        /// independently.
        /// </summary>
        public FbFriendsInfo GetCopy()
        {
            return (FbFriendsInfo)MemberwiseClone();
        }
    }
}

// The rows at the top of the team mate popup: the player's own hero and the chosen team mate.
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class MyTeamItemUI : BaseFriendsItem
    {
        public void SetThisFriendInfo(FriendInfo friend)
        {
            SetFriendInfo(friend);
        }
    }
}

/*
 * Holds a pending friend request: the request's own id plus the sender's profile. Its levels come
 * from one upgrade counter, as in FriendInfo.
 */
using System;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp, Hotfix]
    public class FriendRequestInfo
    {
        public string FriendRequestId;
        public string UUID;
        public string Name;
        public HeroType HType;
        public int Power;
        public int CurLevel;
        public int CardType;
        public int Privilege;
        private int upgradeLevel;
        public int FrameId { 
            get {
                return UpgradeLevel;
            }
        }

        public int UpgradeLevel {
            get {
                // Rounds the counter's half up: a counter of 7 gives 3 + 1 = 4, and RebornLevel
                // gives 3.
                return upgradeLevel / 2 + (upgradeLevel % 2);
            }
        }
        public int RebornLevel {
            get {
                return upgradeLevel / 2;
            }
        }

        public DateTime OfflineTime;

        public FriendRequestInfo(string friendRequestId, string uuid, string name, HeroType hType, int power, int curLevel, DateTime offlineTime, int cardType, int privilege, int upgradeLevel)
        {
            FriendRequestId = friendRequestId;
            UUID = uuid;
            Name = name;
            HType = hType;
            Power = power;
            CurLevel = curLevel;
            OfflineTime = offlineTime;
            CardType = cardType;
            Privilege = privilege;
            this.upgradeLevel = upgradeLevel;
        }
    }
}

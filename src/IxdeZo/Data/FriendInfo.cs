/*
 * Holds one friend's display and social data for C# and Lua code, with a single stored upgrade
 * counter from which the upgrade, reborn and frame levels are derived.
 */
using System;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp, Hotfix]
    public class FriendInfo
    {
        public string UUID;
        public string Name;
        public HeroType HType;
        public int Power;
        public int CurLevel;
        public DateTime OfflineTime;
        public bool IsSendToday;
        public int Likability;
        public int CardType;
        public int Privilege;
        private int upgradeLevel;
        public ReceiveState ReceiveState;
        /// <summary>
        /// The frame shown always follows UpgradeLevel.
        /// </summary>
        public int FrameId { 
            get {
                return UpgradeLevel;
            }
        }

        public int UpgradeLevel {
            get {
                // The upgrade level is half the counter rounded up, and the reborn level is half
                // rounded down. For example, a counter of 5 gives 2 + 1 = 3 and reborn 2, while 4
                // gives 2 and 2.
                return upgradeLevel / 2 + (upgradeLevel % 2);
            }
            
        }
        public int RebornLevel {
            get {
                return upgradeLevel / 2;
            }

        }
        public bool IsApply;

        public FriendInfo(string uuid, string name, HeroType hType, int power, int curLevel, DateTime offlineTime, bool isSend, int receiveState, int likeability, int cardType, int privilege, int upgradeLevel)
        {
            UUID = uuid;
            Name = name;
            HType = hType;
            Power = power;
            CurLevel = curLevel;
            OfflineTime = offlineTime;
            IsSendToday = isSend;
            Likability = likeability;
            // The server's integer is cast directly to the enum.
            ReceiveState = (ReceiveState) receiveState;
            CardType = cardType;
            Privilege = privilege;
            this.upgradeLevel = upgradeLevel;
        }

        /// <summary>
        /// Used for friends without daily gift data: nothing is sent, receiving is NotAvailable and
        /// Likability stays 0.
        /// </summary>
        public FriendInfo(string uuid, string name, HeroType hType, int power, int curLevel, DateTime offlineTime, int cardType, int privilege, int upgradeLevel)
        {
            UUID = uuid;
            Name = name;
            HType = hType;
            Power = power;
            CurLevel = curLevel;
            OfflineTime = offlineTime;
            IsSendToday = false;
            ReceiveState = ReceiveState.NotAvailable;
            CardType = cardType;
            Privilege = privilege;
            this.upgradeLevel = upgradeLevel;
        }

        /// <summary>
        /// Leaves every field at its default, so the derived levels are 0.
        /// </summary>
        public FriendInfo()
        {
        }
    }
}

// Stand-in for QuickSDK's GameRoleInfo (the game role reported to the channel).
namespace quicksdk
{
    public class GameRoleInfo
    {
        public string serverID;
        public string serverName;
        public string gameRoleName;
        public string gameRoleID;
        public string gameRoleBalance;
        public string vipLevel;
        public string gameRoleLevel;
        public string partyName;
        public string roleCreateTime;
        public string gameRoleGender;
        public string gameRolePower;
        public string partyId;
        public string professionId;
        public string profession;
        public string partyRoleId;
        public string partyRoleName;
        public string friendlist;
    }
}

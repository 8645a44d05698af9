// A guild member's request for talent fragments: who asks, for which talent, how many are given of how many needed, and the player's gifts left today.
using LitJson;

namespace IxdeZo.Data
{
    public class GeniusGiftRequestData
    {
        public string RequestID;
        public string MemberUUID;
        public string MemberName;
        public int GeniusID;
        public int CurNumber;
        public int TotalNeedNumber;
        public int MyGiftTimeRemain;

        public GeniusGiftRequestData(JsonData data)
        {
            RequestID = data["RequestID"].ToString();
            MemberUUID = data["MemberUUID"].ToString();
            MemberName = data["MemberName"].ToString();
            GeniusID = int.Parse(data["GeniusID"].ToString());
            CurNumber = int.Parse(data["CurNumber"].ToString());
            TotalNeedNumber = int.Parse(data["TotalNeedNumber"].ToString());
            MyGiftTimeRemain = int.Parse(data["MyGiftTimeRemain"].ToString());
        }
    }
}

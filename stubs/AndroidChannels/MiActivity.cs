// Stand-in for the Mi SDK build's activity (SDKBridge's Java side): answers go to the receiver set by
// _FromUnity_SetMessageReceiver as {"ReturnType", "Success", ...}; sign-in gives the user's numeric Mi account id, payment
// answers Success false; the MiStatistics_* calls are kept.
using LitJson;

namespace AndroidChannels
{
    public class MiActivity : ChannelActivity
    {
        private string receiver = "SDKMessageManager";
        private string receiverMethod = "SDKMessageReceiver";

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "_FromUnity_SetMessageReceiver":
                    receiver = args[0].ToString();
                    receiverMethod = args[1].ToString();
                    break;
                case "_FromUnity_Login":
                    SignIn();
                    break;
                case "_FromUnity_Pay":
                    Answer("Pay", false);
                    break;
            }
            return null;
        }

        public override void SignIn()
        {
            JsonData answer = new JsonData();
            answer["ReturnType"] = "Login";
            answer["Success"] = true;
            answer["AccountUID"] = AccountUid(UserName);
            UnitySendMessage(receiver, receiverMethod, answer.ToJson());
        }

        private void Answer(string returnType, bool success)
        {
            JsonData answer = new JsonData();
            answer["ReturnType"] = returnType;
            answer["Success"] = success;
            UnitySendMessage(receiver, receiverMethod, answer.ToJson());
        }

        /// <summary>
        /// A Mi account id is a number: the user name itself if it is one, else a number made from its letters.
        /// </summary>
        private static long AccountUid(string userName)
        {
            long uid;
            if (long.TryParse(userName, out uid))
            {
                return uid;
            }
            uid = 17;
            foreach (char c in userName)
            {
                uid = (uid * 31 + c) % 1000000007L;
            }
            return uid;
        }
    }
}

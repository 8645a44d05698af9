// One line of world or guild chat: who sent it, its text or voice message, and the red pack it may carry.
using System;

namespace IxdeZo.Data
{
    public class ChatLineData
    {
        public string SenderName;
        /// <summary>
        /// The sender's VIP level.
        /// </summary>
        public int SendUserLevel;
        public string Content;
        public string SenderUUID;
        public DateTime SendTime;
        public bool IsGuildMessage;
        public HeroType SenderHeroType;
        public bool IsVoiceMessage;
        public string VoiceMsgFileId;
        public int VoiceMsgLength;
        /// <summary>
        /// A line from the room's history rather than a live one.
        /// </summary>
        public bool iscached;
        public ChatLineTypeEnum chatLineType;
        public int RedPackTotal;
        public int AttenderTotal;
        public RedPackTypeEnum RedPackType;
        public int RedPackID;

        public ChatLineData(string senderName, int vipLevel, string content, string senderUUID, DateTime sendTime, bool isGuildMessage, HeroType senderHeroType, bool isVoiceMessage, string voiceMsgFileId, int voiceMsgLength)
        {
            SenderName = senderName;
            SendUserLevel = vipLevel;
            Content = content;
            SenderUUID = senderUUID;
            SendTime = sendTime;
            IsGuildMessage = isGuildMessage;
            SenderHeroType = senderHeroType;
            IsVoiceMessage = isVoiceMessage;
            VoiceMsgFileId = voiceMsgFileId;
            VoiceMsgLength = voiceMsgLength;
        }
    }
}

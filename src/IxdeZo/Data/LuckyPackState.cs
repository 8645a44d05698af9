// A red pack being opened: its sender and text, its diamonds and takers so far, and the player's own share (0 = none left, -1 = too many takers).
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class LuckyPackState
    {
        public string SenderName;
        public HeroType SenderHeroType;
        public string Content;
        public int MyDiamondCount;
        public int RedPackTotal;
        public int RedPackID;
        public int curAttenderCount;
        public int curDiamondOut;
        public int AttenderTotal;
        public RedPackTypeEnum RedPackType;
        public bool isDiamondGet;
        public List<LuckyPackLog> LogList = new List<LuckyPackLog>();
    }
}

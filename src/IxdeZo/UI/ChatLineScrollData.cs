// A chat line as a row of a scrolling chat list.
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class ChatLineScrollData : LoopItemData
    {
        public ChatLineData thisLine;

        public ChatLineScrollData(ChatLineData line)
        {
            thisLine = line;
        }
    }
}

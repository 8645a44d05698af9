// The game's result of a chat send, cast on the "Chat" channel as "SendState".
namespace IxdeZo
{
    public enum ChatSendState
    {
        OK,
        Fail,
    }
}

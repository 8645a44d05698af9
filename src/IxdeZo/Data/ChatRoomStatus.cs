// How crowded a chat room is (the server's 1, 2, 3).
namespace IxdeZo.Data
{
    public enum ChatRoomStatus
    {
        low,
        medium,
        high
    }
}

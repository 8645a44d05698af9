// A world chat room: its id, name and how crowded it is.
namespace IxdeZo.Data
{
    public class ChatRoomData
    {
        public int ID;
        public string RoomName;
        public ChatRoomStatus Status;

        /// <summary>The room's display name (same as RoomName).</summary>
        public string Name { get { return RoomName; } }

        public ChatRoomData(int id, string name, ChatRoomStatus status)
        {
            ID = id;
            RoomName = name;
            Status = status;
        }
    }
}

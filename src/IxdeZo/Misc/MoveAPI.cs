// Where roles stand and walk on the stage map: its rooms, the room the team is in and the one it heads for.
using System.Collections.Generic;
using IxdeZo.Map.FileMap;
using UnityEngine;

namespace IxdeZo.Misc
{
    public static class MoveAPI
    {
        public static int _currentRoom;
        public static int _targetRoom;

        private static List<Vector3> Rooms { get { return MonoSingleton<MapBuilder>.Instance.Rooms; } }

        public static int RandomRoom()
        {
            return Random.Range(0, Rooms.Count);
        }

        public static Vector3 GetRoomPoint(int room)
        {
            return Rooms[room];
        }

        /// <summary>
        /// Picks a new room for the team to start in and returns its centre.
        /// </summary>
        public static Vector3 GetBornPointByRandomRoom()
        {
            _currentRoom = RandomRoom();
            _targetRoom = (_currentRoom + 1) % Rooms.Count;
            return Rooms[_currentRoom];
        }

        /// <summary>
        /// A point somewhere inside a random room.
        /// </summary>
        public static Vector3 GetRandomRoomPoint()
        {
            return Rooms[RandomRoom()] + new Vector3(Random.Range(-2f, 2f), 0f, Random.Range(-2f, 2f));
        }
    }
}

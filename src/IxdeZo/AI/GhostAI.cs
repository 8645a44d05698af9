// Walks a ghost (another player's wandering hero) from room to room until it is recycled.
using IxdeZo.Misc;
using IxdeZo.Role;
using UnityEngine;

namespace IxdeZo.AI
{
    public class GhostAI : MonoBehaviour
    {
        public int _currentRoom;
        private int targetRoom = -1;

        public void MoveTo(int room)
        {
            targetRoom = room;
        }

        private void Update()
        {
            if (targetRoom < 0)
            {
                return;
            }
            Vector3 goal = MoveAPI.GetRoomPoint(targetRoom);
            transform.position = Vector3.MoveTowards(transform.position, goal, 3f * Time.deltaTime);
            if ((transform.position - goal).sqrMagnitude < 0.01f)
            {
                _currentRoom = targetRoom;
                targetRoom = MoveAPI.RandomRoom();
            }
        }

        /// <summary>
        /// Takes the ghost off the stage.
        /// </summary>
        public void Recycle()
        {
            targetRoom = -1;
            RoleCpt role = GetComponent<RoleCpt>();
            if (role != null)
            {
                role.Recycle();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}

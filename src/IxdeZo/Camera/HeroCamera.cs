// The stage camera: follows the leading hero from above and behind, moves aside while the chat room is open.
using IxdeZo.Role;
using UnityEngine;

namespace IxdeZo.Camera
{
    public class HeroCamera : MonoSingleton<HeroCamera>
    {
        private static readonly Vector3 FollowOffset = new Vector3(0f, 12f, -10f);
        private static readonly Vector3 ChatOffset = new Vector3(4f, 0f, 0f);

        /// <summary>
        /// Jumps to the hero on the next frame instead of gliding there.
        /// </summary>
        public bool snap;

        /// <summary>
        /// Theater mode frames a boss entrance instead of following the hero.
        /// </summary>
        public bool IsTheaterMode { get; private set; }

        private Transform target;
        private bool isChatRoomShown;

        public void TheaterModeOff()
        {
            IsTheaterMode = false;
        }

        /// <summary>
        /// Follows the team's current leader.
        /// </summary>
        public void ResetHero()
        {
            Hero hero = IxdeZo.Utils.Singleton<RoleManager>.Instance.MainHero();
            target = hero == null ? null : hero.transform;
            snap = true;
        }

        public void OnChatRoomShow()
        {
            isChatRoomShown = true;
        }

        public void OnChatRoomClose()
        {
            isChatRoomShown = false;
        }

        private void LateUpdate()
        {
            if (target == null || IsTheaterMode)
            {
                ResetHero();
                if (target == null)
                {
                    return;
                }
            }
            Vector3 goal = target.position + FollowOffset + (isChatRoomShown ? ChatOffset : Vector3.zero);
            transform.position = snap ? goal : Vector3.Lerp(transform.position, goal, 5f * Time.deltaTime);
            snap = false;
        }
    }
}

// Stand-in for spine-unity's SkeletonAnimation: the component that advances its AnimationState every frame (nothing is drawn).
using UnityEngine;

namespace Spine
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [System.NonSerialized]
        public AnimationState state;

        void Awake()
        {
            if (state == null)
            {
                Reset();
            }
        }

        /// <summary>
        /// Starts over with an empty animation state (no tracks, no handlers).
        /// </summary>
        public void Reset()
        {
            state = new AnimationState();
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}

// The game's server-wait spinner (the WaitingObj prefab): its icon shows only once a wait has lasted ShowDelay seconds.
using UnityEngine;

namespace IxdeZo.UI
{
    public class WaitingController : MonoBehaviour
    {
        /// <summary>The spinning icon.</summary>
        public GameObject WaitingIcon;
        /// <summary>Seconds of waiting before the icon shows, so quick replies do not flash it.</summary>
        public float ShowDelay = 0.5f;

        private float waitedTime;

        /// <summary>A new wait: the time starts again from 0 and the icon hides.</summary>
        public void Reset()
        {
            waitedTime = 0f;
            SetIcon(false);
        }

        /// <summary>Another wait joined to the current one: the time waited so far is kept.</summary>
        public void ContinueWaiting()
        {
            SetIcon(waitedTime >= ShowDelay);
        }

        void Update()
        {
            waitedTime += Time.deltaTime;
            if (waitedTime >= ShowDelay)
            {
                SetIcon(true);
            }
        }

        private void SetIcon(bool isShow)
        {
            if (WaitingIcon != null && WaitingIcon.activeSelf != isShow)
            {
                WaitingIcon.SetActive(isShow);
            }
        }
    }
}

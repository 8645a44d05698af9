// The game's fit of a full-screen overlay to the screen: stretches it across when the screen is wider than the design size.
using UnityEngine;

namespace FensaVel.UI
{
    public class UIAdjust : MonoBehaviour
    {
        public int DesignWidth = 1280;
        public int DesignHeight = 720;

        public void Adjust()
        {
            if (Screen.height <= 0 || DesignHeight <= 0)
            {
                return;
            }
            float designAspect = (float)DesignWidth / DesignHeight;
            float screenAspect = (float)Screen.width / Screen.height;
            float stretch = screenAspect > designAspect ? screenAspect / designAspect : 1f;
            transform.localScale = new Vector3(stretch, 1f, 1f);
        }
    }
}

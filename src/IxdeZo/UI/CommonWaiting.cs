// The game's shared "please wait" overlay over the UI (shown while a request such as the bulletin is pending).
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class CommonWaiting : MonoBehaviour
    {
        private static CommonWaiting instance;

        /// <summary>The overlay in the scene, or a new one made under the UI root.</summary>
        public static CommonWaiting Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<CommonWaiting>();
                    if (instance == null)
                    {
                        GameObject go = new GameObject("CommonWaiting");
                        if (MMUIManager.UIRoot != null)
                        {
                            go.transform.SetParent(MMUIManager.UIRoot.transform);
                        }
                        go.transform.localScale = Vector3.one;
                        instance = go.AddComponent<CommonWaiting>();
                        go.SetActive(false);
                    }
                }
                return instance;
            }
        }

        /// <summary>Shows or hides the overlay.</summary>
        public void SetActive(bool isShow)
        {
            gameObject.SetActive(isShow);
        }
    }
}

// The game's bulletin page on the login window: shows the server's two bulletin texts until closed.
using UnityEngine;

namespace IxdeZo.UI
{
    public class AllAnnouncePage : MonoBehaviour
    {
        public UILabel label_text1;
        public UILabel label_text2;
        /// <summary>Hides the page.</summary>
        public GameObject btn_close;

        void Awake()
        {
            if (btn_close != null)
            {
                UIEventListener.Get(btn_close).onClick = delegate (GameObject button)
                {
                    gameObject.SetActive(false);
                };
            }
        }

        public void SetContent(string text1, string text2)
        {
            label_text1.text = text1;
            label_text2.text = text2;
        }
    }
}

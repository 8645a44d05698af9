// The soft tip the fight window shows after a lost boss fight; a click on it puts it away.
using UnityEngine;

namespace IxdeZo.UI
{
    public class StageFailSoftTipUI : MonoBehaviour
    {
        /// <summary>
        /// Sent by NGUI when the tip is clicked.
        /// </summary>
        private void OnClick()
        {
            gameObject.SetActive(false);
        }
    }
}

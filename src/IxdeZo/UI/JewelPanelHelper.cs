// The jewel sockets of an equipment card: as many socket marks shown as the equipment has sockets.
using UnityEngine;

namespace IxdeZo.UI
{
    public class JewelPanelHelper : MonoBehaviour
    {
        /// <summary>
        /// Shows the first num children (the sockets) and hides the rest.
        /// </summary>
        public void SetJewels(int num)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i < num);
            }
        }
    }
}

/*
 * Shows or hides a child named "haveNew" as a marker. The child is found once in Awake, and
 * SetNewState does nothing if that reference is null.
 */
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ActivityButtonUI : MonoBehaviour
    {
        private GameObject _new;

        private void Awake()
        {
            _new = transform.FindChild("haveNew").gameObject;
        }

        public void SetNewState(bool active)
        {
            if (_new != null)
            {
                _new.SetActive(active);
            }
        }
    }
}

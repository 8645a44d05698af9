// The game's wait for a guide step: checks each frame whether the step's window is ready, then runs the step and removes itself.
using System;
using FensaVel.UI;
using UnityEngine;

namespace FensaVel.Guider
{
    public class GuiderPolling : MonoBehaviour
    {
        private IGuiderLogic logic;
        private Action onReady;

        public void StartPolling(IGuiderLogic guiderLogic, Action onReadyAction)
        {
            logic = guiderLogic;
            onReady = onReadyAction;
        }

        void Update()
        {
            if (logic == null || !logic.IsReadyForGuider)
            {
                return;
            }
            Action action = onReady;
            logic = null;
            onReady = null;
            Destroy(gameObject);
            if (action != null)
            {
                action();
            }
        }
    }
}

// Stands in for the stage load when the stage was already built (a later login): runs the loading bar to its end, and shows the invasion warning.
using System;
using System.Collections;
using UnityEngine;

namespace IxdeZo.Misc
{
    public class FakeOutter : MonoSingleton<FakeOutter>
    {
        public void FakeInitilize(Action<float> onLoadProgress)
        {
            StartCoroutine(FakeLoadRoutine(onLoadProgress));
        }

        private IEnumerator FakeLoadRoutine(Action<float> onLoadProgress)
        {
            for (int i = 1; i <= 4; i++)
            {
                yield return null;
                onLoadProgress(i / 4f);
            }
        }

        /// <summary>
        /// Shows the warning mark of an incoming invader for three seconds.
        /// </summary>
        public void ShowInvadeWarn()
        {
            GameObject warn = GameObject.Find("InvadeWarn");
            if (warn != null)
            {
                warn.SetActive(true);
                StartCoroutine(HideRoutine(warn));
            }
        }

        private IEnumerator HideRoutine(GameObject warn)
        {
            yield return new WaitForSeconds(3f);
            warn.SetActive(false);
        }
    }
}

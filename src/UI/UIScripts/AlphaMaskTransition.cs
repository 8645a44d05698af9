// The game's screen fade: a full-screen mask on top of the UI whose alpha goes up and back down, then it removes itself.
using FensaVel.UI;
using UnityEngine;

namespace UI.UIScripts
{
    public class AlphaMaskTransition : MonoBehaviour
    {
        private UIWidget mask;
        private float duration;
        private float elapsed;
        private bool isFading;

        /// <summary>A new mask, transparent, above every window under the UI root.</summary>
        public static AlphaMaskTransition Create()
        {
            GameObject go = new GameObject("AlphaMaskTransition");
            if (MMUIManager.UIRoot != null)
            {
                go.transform.SetParent(MMUIManager.UIRoot.transform);
            }
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.depth = MMUIManager.Instance.GetCurUIMaxDepth() + 100;
            panel.sortingOrder = MMUIManager.Instance.GetMaxUISortOrder() + 100;
            AlphaMaskTransition transition = go.AddComponent<AlphaMaskTransition>();
            transition.mask = go.AddComponent<UIWidget>();
            transition.mask.alpha = 0f;
            return transition;
        }

        /// <summary>Fades the mask in over fadeTime seconds and out again over the same time, then destroys it.</summary>
        public void SimpleFadeInOut(float fadeTime)
        {
            duration = Mathf.Max(fadeTime, 0.0001f);
            elapsed = 0f;
            isFading = true;
        }

        void Update()
        {
            if (!isFading)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= duration * 2f)
            {
                isFading = false;
                mask.alpha = 0f;
                Destroy(gameObject);
                return;
            }
            mask.alpha = elapsed < duration ? elapsed / duration : 2f - elapsed / duration;
        }
    }
}

/*
 * Quality-choice button that shows or hides its "hook" child to mark whether it is chosen, with
 * QualityNum telling callers which quality level it stands for.
 */
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class ChooseQualityButtonUI : MonoBehaviour
    {
        GameObject Hook;

        public QualityLevelType QualityNum;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            Hook = MMUIHelper.FindDeepChild(gameObject, "hook").gameObject;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Shows the hook, and SetFalse hides it; both need Awake to have found the hook first.
        /// </summary>
        public void SetActive()
        {
            Hook.gameObject.SetActive(true);
        }

        public void SetFalse()
        {
            Hook.gameObject.SetActive(false);
        }
    }
}

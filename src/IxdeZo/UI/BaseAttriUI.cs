// A line of an item's base attribute: its name and value.
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class BaseAttriUI : MonoBehaviour
    {
        private UILabel attriDes;
        private UILabel attriValue;

        private void Awake()
        {
            attriDes = GetComponent<UILabel>();
            attriValue = transform.FindChild("label_value").GetComponent<UILabel>();
        }

        /// <summary>
        /// The value is shown rounded to a whole number with a leading plus.
        /// </summary>
        public void SetAttri(SLAttri attri, float value)
        {
            attriDes.text = AttributeUIUtil.GetSLAttriString(attri);
            attriValue.text = "+" + value.ToString("0");
        }

        public void SetDepth(int depth)
        {
            attriDes.depth = depth;
            attriValue.depth = depth + 2;
        }
    }
}

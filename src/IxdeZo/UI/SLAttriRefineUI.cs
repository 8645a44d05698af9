/*
 * A row showing an attribute's description with its current value and, optionally, an arrow and
 * next value. Awake caches the child widgets, so the setters must run after Awake. SetSLAttri
 * shows both values; SetFullAttri hides the arrow and next value for an attribute with no next
 * step.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class SLAttriRefineUI :MonoBehaviour
	{

		private UILabel label_attriDes;
		
		private UILabel label_curValue;

		private UILabel label_nextValue;

		private GameObject valueGroup;
		private GameObject arrow;


		// Use this for initialization
		private void Awake ()
		{
			LoadContent();
		}

		void LoadContent()
		{
            valueGroup = MMUIHelper.FindDeepChild(gameObject, "valueGroup").gameObject;
			label_attriDes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
			label_curValue = MMUIHelper.FindDeepChild<UILabel>(valueGroup, "label_curLevel");
			label_nextValue = MMUIHelper.FindDeepChild<UILabel>(valueGroup, "label_nextLevel");
			arrow = MMUIHelper.FindDeepChild(valueGroup, "arrow").gameObject;
		}

		public void SetSLAttri(SLAttri slAttri, int curValue, int nextValue)
		{
			label_attriDes.text = AttributeUIUtil.GetSLAttriString(slAttri);
			label_curValue.text = curValue.ToString();
			label_nextValue.text = nextValue.ToString();

			arrow.SetActive(true);
			label_nextValue.gameObject.SetActive(true);
			
		    // Puts the value group just past the description's scaled width; for example, width
		    // 120 at x scale 0.8 gives x = 96. SetFullAttri does not reposition, so it keeps
		    // whatever position was last set.
		    valueGroup.transform.localPosition =
                new Vector3(label_attriDes.width * label_attriDes.transform.localScale.x, 0, 0);
		}

		public void SetFullAttri(SLAttri slAttri, int curValue)
		{
			label_attriDes.text = AttributeUIUtil.GetSLAttriString(slAttri);
			label_curValue.text = curValue.ToString();
			
			arrow.SetActive(false);
			label_nextValue.gameObject.SetActive(false);
		}
	}
}

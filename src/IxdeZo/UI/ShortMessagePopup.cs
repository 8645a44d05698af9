/*
 * A short toast that lists one or more messages and closes itself. OnWindowOpen clears earlier
 * labels, creates one label per message stacked downward, and sizes and moves the background to
 * fit the count. Update counts down one second and then asks MMUIManager to close the window. A
 * "PowerChange" key enlarges the first line and adds background height.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using System.Collections.Generic;

namespace IxdeZo.UI
{

	public class ShortMessagePopup : MMUIBaseWindow
	{
		private UISprite bgSprite;
		[SerializeField] private GameObject textLabelPrefab;

		/// <summary>
		/// Layout constants: line i sits at y = -38 - 44i, and the background is 80 + 40(n-1) tall
		/// at y = 60 + 20(n-1). For three messages that gives height 160 at y 100, with labels at
		/// -38, -82 and -126.
		/// </summary>
		private Vector3 labelStartPos = new Vector3(0, -38, 0);
		private float labelPosDeltaY = -44;
		private float bgDeltaY = 20.0f;
		private float bgStartY = 60;
		private int bgStartHeight = 80;
		private int bgDeltaHeight = 40;

		private float leftTime;
		private bool isCoroutine;
		private bool isPowerChange;

		public override void LoadContent ()
		{
			base.LoadContent ();
		    bgSprite = MMUIHelper.FindDeepChild<UISprite>(gameObject, "bg");
		}	
		
		public override void OnInitialize ()
		{
			base.OnInitialize ();
		}
		
		public override void Update ()
		{
			if(isCoroutine)
			{
				leftTime -= Time.deltaTime;
				if(leftTime<0)
				{
					// Cleared before closing so that the close is requested only once per open.
					isCoroutine = false;
					MMUIManager.Instance.CloseWindow("ShortPopUpWindow");
				}
			}
		}
		
		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			isCoroutine = true;
			leftTime = 1.0f; //一秒后关闭
			MMUIHelper.DestroyAllChildren(bgSprite.transform);
			if (hash.ContainsKey ("MessageList")) {
				// This must be set before CreateMessage runs, because CreateMessage reads it to
				// scale the first line.
				isPowerChange = hash.ContainsKey("PowerChange") ? true : false;
				List<string> msgList = hash["MessageList"] as List<string>;
				for(int i = 0; i < msgList.Count; i++)
				{
					CreateMessage(msgList[i], i);
				}
				bgSprite.height = bgStartHeight + bgDeltaHeight * (msgList.Count - 1);
				bgSprite.transform.localPosition = 
					new Vector3(0, bgStartY + bgDeltaY * (msgList.Count - 1), 0);
				if (isPowerChange) {
					// Extra room for the first line, which is enlarged to 1.15 scale.
					bgSprite.height += 22;
				}
            } else {
                Debug.LogError("不能显示空消息");
            }
        }

		private void CreateMessage(string text,int posId)
		{
			GameObject g = Instantiate(textLabelPrefab) as GameObject;
			// The local scale, rotation and position are then reset so that the label lays out in
			// the background's own space.
			g.transform.SetParent(bgSprite.transform);
			g.transform.localScale = Vector3.one;
			g.transform.localRotation = Quaternion.identity;
			g.transform.localPosition = labelStartPos + new Vector3(0,posId*labelPosDeltaY,0);
			g.GetComponent<UILabel>().text = text;

			if (posId == 0 && isPowerChange) {
				g.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
			}
		}
	}

}

/*
 * Plays the open-effect Spine animation under the UI root and calls back when it finishes, reusing
 * one instance of the effect. It also holds a first-in, first-out queue of show actions. Its
 * IsSpineOpen property reports whether the GeniusChestPopup or PetEggPopup window is active.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;
using System;
using FensaVel.UI;


namespace IxdeZo.UI
{
	public class SpineManager:Singleton<SpineManager>
	{
		private GameObject StoreGeniusSpine;
		public Queue<Action> OpenSpineQueue = new Queue<Action>();
        public bool IsSpineOpen
        {
            get { return MMUIManager.Instance.GetWindow("GeniusChestPopup").IsActived || MMUIManager.Instance.GetWindow("PetEggPopup").IsActived; }
        }


		private static Transform uiRoot;
		public static Transform UIRoot
		{
			get
			{
				// Found once by name, then cached in a static field for all later calls.
				if (uiRoot == null)
				{
					uiRoot = GameObject.Find("UIRoot").transform;
				}
				return uiRoot;
			}
		}

		public void OpenStoreGeniusSpine(Action CallBack)
		{
			// Loaded and instantiated on the first call only; later calls reparent and reset the
			// same object.
			if(StoreGeniusSpine == null)
			{
				StoreGeniusSpine = UnityEngine.Object.Instantiate(Resources.Load("NewResource/Spine/openEffect")) as GameObject;
			}
			StoreGeniusSpine.transform.parent = UIRoot;
			StoreGeniusSpine.transform.localScale = Vector3.one;
			StoreGeniusSpine.transform.localPosition = Vector3.zero;

			// Declared with an empty body first, so the variable is assigned before the real
			// handler below captures it and removes itself.
			Spine.AnimationState.CompleteDelegate theCallback = (state, trackIndex, loopCount)=>
			{
				
			};
			
			StoreGeniusSpine.gameObject.SetActive(true);
			SkeletonAnimation OpenEffect = MMUIHelper.FindDeepChild<SkeletonAnimation>(StoreGeniusSpine, "openEffectSpine");
			OpenEffect.Reset();
			OpenEffect.state.SetAnimation(0, "open", false);
			theCallback = (state, trackIndex, loopCount)=>
			{
				CallBack();
				StoreGeniusSpine.gameObject.SetActive(false);
				// Unsubscribing stops the reused animation state from firing this callback again
				// on the next open.
				OpenEffect.state.Complete -= theCallback; 
			};
			OpenEffect.state.Complete += theCallback;

		}

		public void AddSpineQueue(Action openShow)
		{
			OpenSpineQueue.Enqueue(openShow);
		}

	}
}

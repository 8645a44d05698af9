/*
 * Lists the tiers of the ActivityModel.累计消费 activity in a looping scroll view, with one
 * SingleActivityItemUI row per detail. Awake caches the widgets, subscribes EventHandler to "Data"
 * messages and loads the tips text, and OnDestroy removes that same subscription. RefreshUI
 * rebuilds the whole list. It collects the details, sorts them with ActivityDetailComparer, wraps
 * each in ActivityItemData and resets the scroll view, whose callback binds each row.
 */
namespace IxdeZo.UI
{
	using UnityEngine;
	using System.Collections.Generic;
	using FensaVel.UI;
	using IxdeZo;
	using IxdeZo.Data;
	using System.Collections;

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public class TotalCostPageUI : BaseSecondPage
	{
		private UITexture announcement;
		private LoopScrollView contentPanel;
		
		public void Register(string type)
		{
			Singleton<MessageManager>.Instance.AddListener (EventHandler, type);
		}
		
		public void Obsolete ()
		{
			
		}
		
		public void EventHandler(string key, Hashtable hash)
		{
			// Only reward-claim and "Diamond" messages trigger a redraw. Even then it happens only
			// while this page is active and the EDActivityPopup window is open, so a hidden page
			// does not rebuild its list.
			if (key == "GetActivityReward"||key=="Diamond")
			{
				if(gameObject.activeSelf&&Singleton<MMUIManager>.Instance.IsWindowOpen("EDActivityPopup"))
				{
					RefreshUI();
				}
			}
		}
		
		
		private void LoadContent()
		{
			announcement=MMUIHelper.FindDeepChild<UITexture>(gameObject,"announcement");
			contentPanel=MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
			label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");
		}
		
		public void Awake()
		{
			LoadContent ();
			Register ("Data");
			ActivityTips=LocalizationHelper.FormatString("LOCAL_TEXT_CS_480");
		}

		void OnDestroy()
		{
			// Must use the same "Data" key passed to Register in Awake, or the handler stays
			// attached after the page is destroyed.
			Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
		}
		
		
		//刷新界面
		public override void RefreshUI()
		{
			RefreshActivity ();
		}
		
		public void RefreshActivity()
		{
			List<LoopItemData> listData= new List<LoopItemData>();
			List<ActivityDetailInfo> activityList = new List<ActivityDetailInfo>();
			//重新获取数据列表
			ActivityInfo theActivity=Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.累计消费);
			// The values are copied out of the dictionary into a list, because dictionary order is
			// not defined and the rows must be sorted.
			foreach (ActivityDetailInfo detail in theActivity.DetailDic.Values)
			{
				activityList.Add(detail);
			}
			activityList.Sort (new ActivityDetailComparer<ActivityDetailInfo>() );
			for (int i = 0; i<activityList.Count; i++)
			{
				SingleActivityItemUI.ActivityItemData val=new SingleActivityItemUI.ActivityItemData(activityList[i]);
				listData.Add(val);
			}
			
			//重新初始化无限滚动
			contentPanel.CommonInitOrReset(listData, OnInitFriendslData);
		}
		
		private void OnInitFriendslData(LoopItemObject activity, LoopItemData itemData)
		{
			SingleActivityItemUI.ActivityItemData data = itemData as SingleActivityItemUI.ActivityItemData;
			SingleActivityItemUI loopDataHandle = activity.widget.GetComponent<SingleActivityItemUI>();
			loopDataHandle.SetThisActivity(data.thisActivityDetail);
		}
	}
}

/*
 * Shows the next stage chest the hero has not claimed and lets the hero claim it. The chest id is
 * one more than the number already claimed, and chest n belongs to stage n×10. Its title uses that
 * stage, and the claim button is enabled only once the hero's highest stage is past it. Rewards
 * are drawn as diamond, item or genius fragment prefabs under contentBg. Claiming grants every
 * reward, records and saves the id, shows the reward popup and then moves the window on to the
 * following chest.
 */
using System;
using System.Collections;
using System.Linq;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// 宝箱副本奖励窗口
    /// </summary>
    public class StageChestDetailPopupUI:MMUIBaseWindow
	{
		private Transform bg;
		private Transform contentBg;
		private GameObject btn_get;
		private UILabel label_title;
		private GameObject btn_close;
		
		[SerializeField]
		private GameObject pre_diamond;
		[SerializeField]
		private GameObject pre_item;
		[SerializeField]
		private GameObject pre_geniusFrag;
		
		/// <summary>
		/// Slots for up to three rewards, in reward-list order.
		/// </summary>
		Vector3[] positions = new Vector3[]
		{
			new Vector3(-122f,-78f,0),
			new Vector3(0,-78f,0),
			new Vector3(122f,-78f,0),
		};
		
		private StageChestInfo thisStageChestInfo;
		
		public override void LoadContent()
		{
			base.LoadContent ();
			bg = MMUIHelper.FindDeepChild(this.gameObject,"bg");
			contentBg = MMUIHelper.FindDeepChild(this.gameObject,"contentBg");
			btn_get = MMUIHelper.FindDeepChild(this.gameObject,"btn_get").gameObject;
			label_title = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"label_title");
			btn_close = MMUIHelper.FindDeepChild(this.gameObject , "btn_close").gameObject;
		}
		
		public override void OnInitialize ()
		{
			base.OnInitialize ();
			UIEventListener.Get(btn_get).onClick = GetReward;
			UIEventListener.Get(btn_close).onClick = (x)=> {Singleton<MMUIManager>.Instance.CloseWindow("StageChestDetailPopup",null);};
		}
		
		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			// With two chests already claimed, this gives id 3.
			int id = User.Me.CurHero.StageChestGetList.Count + 1;
			thisStageChestInfo = Singleton<StageManager>.Instance.StageChestRewardList.Find(x => x.Id == id);
			SetDetail(thisStageChestInfo);
		}
		
		//界面设置
		public void SetDetail(StageChestInfo scInfo)
		{
			// Chest 3 is titled with stage 30, and its button is enabled only when CurMaxStage is
			// above 30, that is, at 31 or more.
			label_title.text = LocalizationHelper.FormatString ("LOCAL_TEXT_CS_78",thisStageChestInfo.Id*10);
			if(User.Me.CurHero.CurMaxStage > thisStageChestInfo.Id*10){
				btn_get.GetComponent<UIButton>().isEnabled = true;
			}else{
				btn_get.GetComponent<UIButton>().isEnabled = false;
			}
			// Old reward icons are removed first so that moving on to the next chest does not
			// stack them.
			MMUIHelper.DestroyAllChildren(contentBg);
			
			int positionCounter = 0;
			// The title and button read thisStageChestInfo while the rewards come from scInfo;
			// every caller passes that same object.
			foreach (var reward in scInfo.RewardList) {
				switch (reward.RewardType) {
				case CommonRewardType.Diamond:
					var diamondPrefab = GameObject.Instantiate(pre_diamond) as GameObject;
					diamondPrefab.transform.SetParent(contentBg);
					diamondPrefab.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					diamondPrefab.transform.localPosition = positions[positionCounter];
					diamondPrefab.transform.FindChild("label_name").GetComponent<UILabel>().text = LocalizationHelper.FormatString ("LOCAL_CS_TEXT_OLD_48") + " x" + reward.Value;
					break;
				case CommonRewardType.Item:
					var itemPrefab = GameObject.Instantiate(pre_item) as GameObject;
					itemPrefab.transform.SetParent(contentBg);
					itemPrefab.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					itemPrefab.transform.localPosition = positions[positionCounter];
					itemPrefab.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(reward.Item);
					itemPrefab.transform.FindChild("label_name").GetComponent<UILabel>().text = reward.Item.LocalName + " x" + reward.Value;
					break;
				case CommonRewardType.GeniusFrag:
					var geniusFragPrefab = GameObject.Instantiate(pre_geniusFrag) as GameObject;
					geniusFragPrefab.transform.SetParent(contentBg);
					geniusFragPrefab.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					geniusFragPrefab.transform.localPosition = positions[positionCounter];
					geniusFragPrefab.GetComponent<UISprite>().spriteName = GeniusUIUtil.GetGeniusIconSprite(reward.Genius);
					geniusFragPrefab.transform.FindChild("label_name").GetComponent<UILabel>().text = reward.Genius.LocalName + " x" + reward.Value;
					break;
				default:
					break;
				}
				// Advances for every reward, including unhandled types, so an unhandled reward
				// leaves its slot empty.
				positionCounter ++;
			}
		}
		
		private void GetReward(GameObject button)
		{
			foreach (var reward in thisStageChestInfo.RewardList) {
				// Rewards are granted before the claim is recorded; the check below keeps the id
				// from being listed twice.
				RewardHelper.GetReward(reward , RewardSourceType.NormalStage);
			}
			if(!User.Me.CurHero.StageChestGetList.Contains(thisStageChestInfo.Id)){
				User.Me.CurHero.StageChestGetList.Add(thisStageChestInfo.Id);
				// Saved only when the claim list has actually changed.
				User.Me.CurHero.SaveCommonData();
			}
			RewardHelper.ShowCommonRewardPopup(thisStageChestInfo.RewardList);
			// With one chest per ten stages, claiming the last one leaves the popup showing it with
			// its button disabled, and sends no event.
			if(User.Me.CurHero.StageChestGetList.Count >= Singleton<StageManager>.Instance.StageInfoList.Count/10){
				btn_get.GetComponent<UIButton>().isEnabled = false;
				return;
			}
			// Loads the next chest in place, using the same lookup as OnWindowOpen.
			int id = User.Me.CurHero.StageChestGetList.Count + 1;
			thisStageChestInfo = Singleton<StageManager>.Instance.StageChestRewardList.Find(x => x.Id == id);
			SetDetail(thisStageChestInfo);
			Singleton<MessageManager>.Instance.CastEvent("Data","GetChestReward");
		}
	}
}

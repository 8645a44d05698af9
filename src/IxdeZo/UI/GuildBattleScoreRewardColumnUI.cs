/*
 * Fills one row of a score reward list. Awake caches the title object and two label and icon
 * pairs, then subscribes EventHandler to "Data" messages, which OnDestroy removes with the same
 * key. InitColumn, called after Awake, stores the data and writes the score into the title with
 * JG_51 and the two prize values with the JG_49 and JG_50 keys that GuildBattleResultRewardUI also
 * uses.
 */
using System;
using System.Collections;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
	[LuaCallCSharp(GenFlag.No)]
	[Hotfix(HotfixFlag.Stateless)]
	public class GuildBattleScoreRewardColumnUI : MonoBehaviour
	{
		private GameObject TitleLabel;

		private UILabel rewardLabel1;

		private UILabel rewardLabel2;

		private UISprite rewardIcon1;

		private UISprite rewardIcon2;

		private GuildBattleScoreRewardData thisRewardData;


		public void Register(string type)
		{
			Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
		}

		public void Obsolete()
		{
		}

		public void EventHandler(string key, Hashtable hash)
		{
		}

		private void Awake()
		{
			// TitleLabel is kept as a GameObject, so InitColumn looks up its UILabel on every
			// call.
			TitleLabel = MMUIHelper.FindDeepChild(base.gameObject, "TitleLabel").gameObject;
            rewardLabel1 = MMUIHelper.FindDeepChild(base.gameObject, "ins1").gameObject.GetComponent<UILabel>();
            rewardLabel2 = MMUIHelper.FindDeepChild(base.gameObject, "ins2").gameObject.GetComponent<UILabel>();
            rewardIcon1 = MMUIHelper.FindDeepChild(base.gameObject, "icon1").gameObject.GetComponent<UISprite>();
            rewardIcon2 = MMUIHelper.FindDeepChild(base.gameObject, "icon2").gameObject.GetComponent<UISprite>();
			Register("Data");
		}

		private void OnDestroy()
		{
			Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
		}

		public void InitColumn(GuildBattleScoreRewardData thisData)
		{
			thisRewardData = thisData;
			TitleLabel.GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_51", thisData.GetScore);
			rewardLabel1.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_49", thisData.PrizeValue1);
			rewardLabel2.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_50", thisData.PrizeValue2);
		}
	}
}

/*
 * Shows two prize values from a GuildBattleResultRewardInfo. Awake caches six child widgets by
 * name, and Refresh, which must run after Awake, writes only the two labels through the JG_49 and
 * JG_50 format keys; the icon and K sprites are looked up but left as the prefab set them.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
	[LuaCallCSharp(GenFlag.No)]
	[Hotfix(HotfixFlag.Stateless)]
	public class GuildBattleResultRewardUI : MonoBehaviour
	{
		private UISprite Icon1;

		private UISprite K1;

		private UILabel Label1;

		private UISprite Icon2;

		private UISprite K2;

		private UILabel Label2;


		private void Awake()
		{
			LoadContent();
		}

		private void LoadContent()
		{
            Icon1 = MMUIHelper.FindDeepChild(base.gameObject, "icon1").gameObject.GetComponent<UISprite>();
            K1 = MMUIHelper.FindDeepChild(base.gameObject, "K1").gameObject.GetComponent<UISprite>();
            Label1 = MMUIHelper.FindDeepChild(base.gameObject, "ins1").gameObject.GetComponent<UILabel>();
            Icon2 = MMUIHelper.FindDeepChild(base.gameObject, "icon2").gameObject.GetComponent<UISprite>();
            K2 = MMUIHelper.FindDeepChild(base.gameObject, "K2").gameObject.GetComponent<UISprite>();
            Label2 = MMUIHelper.FindDeepChild(base.gameObject, "ins2").gameObject.GetComponent<UILabel>();
        }

		/// <summary>
		/// GuildBattleScoreRewardColumnUI fills its labels with these same two keys, so both show
		/// prize values in one format.
		/// </summary>
		public void Refresh(GuildBattleResultRewardInfo data)
		{
			Label1.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_49", data.PrizeValue1);
			Label2.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_50", data.PrizeValue2);
		}
	}
}

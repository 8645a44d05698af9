/*
 * Rebuilds a static table of bonus values on demand from several managers. UpdateBonusDic clears
 * the table and writes extra exp, extra gold and the offline bonus, so BonusDic keeps stale values
 * until it is called again.
 */
using IxdeZo;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;

namespace IxdeZo 
{
	public class BonusManager 
	{
		private static Dictionary<BonusEnum,float> _bonusDic = new Dictionary<BonusEnum,float>();

		public static Dictionary<BonusEnum, float> BonusDic
		{
			get{ return _bonusDic;}
		}

		public static void UpdateBonusDic()
		{
			_bonusDic.Clear();
			float exp = 0f, gold = 0f, offline = 0f;
			exp += PetManager.Instance.RefreshExpNum;
			// An active vigorous time adds a flat 1 to both exp and gold; for example,
			// RefreshExpNum 0.5 gives an exp bonus of 1.5.
			if(OfflineBonusManager.Instance.VigorousTime>0)
			{
				exp += 1;
			}
			SetBonus(BonusEnum.AllExtraExp,exp);

			gold += PetManager.Instance.AddMoneyNum;
			// The Plunder genius, if the current hero has it, adds its value to gold.
			var geniusData = User.Me.CurHero.MyGeniusList.Find(g => g.GeniusType == GeniusType.Plunder);
			if(geniusData != null)
			{
				gold += geniusData.GeniusValue;
			}
			if(OfflineBonusManager.Instance.VigorousTime>0)
			{
				gold += 1;
			}
			SetBonus(BonusEnum.AllExtraGold,gold);

			offline = PrivilegeManager.Instance.Privilege.OffLineProfit;
			SetBonus(BonusEnum.OfflineBonus,offline);
		}

		private static void SetBonus(BonusEnum bonusType,float value)
		{
			if(_bonusDic.ContainsKey(bonusType))
			{
				_bonusDic[bonusType] = value;
			}
			else
			{
				_bonusDic.Add(bonusType,value);
			}
		}
	}
}

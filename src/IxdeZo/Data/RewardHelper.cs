/*
 * Static helpers that carry reward data (CommonRewardData) between the UI and the player's state.
 * A reward list can be shown in a popup, where more than four entries are merged by kind first. It
 * can be applied to the player with GetReward, and its Diamond, Gold and Melten totals can be
 * logged with RewardFigureOut. The class also spends currencies with IsCostAvailable, showing a
 * shortage message when the balance is too low. It builds reward entries from a type, id and
 * amount, and picks weighted random rewards. Popups are opened through MMUIManager by window name,
 * with parameters packed by MMUIHelper.Hash as alternating key and value arguments.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.Data
{
	public static class RewardHelper
	{
		/// <summary>
		/// Returns without opening anything for a null or empty list. The open and the optional
		/// close are scheduled as two separate delayed actions, one after the other, so closeDelay
		/// is passed on as given and is not added to delay; a closeDelay of zero or less schedules
		/// no close at all.
		/// </summary>
		public static void ShowCommonRewardPopup(List<CommonRewardData> rewardList, float delay = 0f, float closeDelay = 0f)
		{
			if (rewardList == null || rewardList.Count == 0 )
				return;

            var tempList = new List<CommonRewardData>();
		    // Only lists longer than four are merged. Four or fewer are shown as given, so
		    // duplicates such as two separate Gold entries stay as two icons.
		    if (rewardList.Count > 4)
                    {
		        tempList = DealRewardList(rewardList);
		    }
		    else
                    {
		        // Assigns the caller's own list reference, not a copy, so the popup receives the
		        // same list object the caller holds.
		        tempList = rewardList;
		    }

			// The lambda captures tempList, so the popup gets the merged or original list chosen
			// above, even when delay is nonzero.
			TimeHelper.StartDelayAction(() => {
                MMUIManager.Instance.OpenWindow("CommonRewardPopup", MMUIHelper.Hash(
					                                 "RewardList", tempList,
					                                 "Title", LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_97")
				                                 ));
			}, delay);

			if (closeDelay > 0) {
				TimeHelper.StartDelayAction(() => {
                    MMUIManager.Instance.CloseWindow("CommonRewardPopup");
				}, closeDelay);
			}


		}

	    /// <summary>
	    /// Merges duplicate rewards into one entry per kind. For Item, GeniusFrag, PetFrag and
	    /// Jewel, the first entry seen for an id is copied into a new CommonRewardData, and later
	    /// entries add to that copy, so the caller's entries are not modified. Plain currencies are
	    /// summed into counters. Output order is: the currencies in a fixed order, then items,
	    /// genius fragments, pet fragments and jewels from their dictionaries, then every other
	    /// kind in input order. Example: Gold 100, Item#5 x2, Gold 50, Item#5 x1 gives Gold 150
	    /// followed by Item#5 x3.
	    /// </summary>
	    private static List<CommonRewardData> DealRewardList(List<CommonRewardData> rewardList)
	    {
	        var resultList = new List<CommonRewardData>();
            var cuiBieList = new List<CommonRewardData>();
	        var itemDic = new Dictionary<int, CommonRewardData>();
            var geniusFragDic = new Dictionary<int, CommonRewardData>(); 
            var petFragDic = new Dictionary<int, CommonRewardData>();
            var jewelFragDic = new Dictionary<int, CommonRewardData>();

            // One running total per currency kind. Each amount is cast to int before it is added,
            // in the same way as the per-id merges above.
            int goldNum = 0; int diamondNum = 0; int honourNum = 0; int meltenNum = 0; int guildGoldNum = 0; int courageEssenceNum = 0; int soulCoinNum = 0;

	        foreach (var reward in rewardList)
	        {
	            if (reward.RewardType == CommonRewardType.Item)
	            {
	                // Items are keyed by item ID. Later entries with the same ID only raise Value
	                // on the stored copy, which is a reference type, so the dictionary entry
	                // changes in place without being stored again.
	                if (itemDic.ContainsKey(reward.Item.ID))
	                {
	                    var theReward = itemDic[reward.Item.ID];
	                    theReward.Value = theReward.Value + (int) reward.Value;
	                }
                    else
                        itemDic.Add(reward.Item.ID, new CommonRewardData(CommonRewardType.Item, reward.Item, (int)reward.Value));
	            }
	            else if (reward.RewardType == CommonRewardType.GeniusFrag)
	            {
	                // Genius fragments are keyed by the genius Id and merged in the same way as
	                // items.
	                if (geniusFragDic.ContainsKey(reward.Genius.Id))
	                {
	                    var theReward = geniusFragDic[reward.Genius.Id];
	                    theReward.Value = theReward.Value + (int)reward.Value;
	                }
                    else
                        geniusFragDic.Add(reward.Genius.Id, new CommonRewardData(CommonRewardType.GeniusFrag, reward.Genius, (int)reward.Value));
	            }
	            else if (reward.RewardType == CommonRewardType.PetFrag)
	            {
	                // Pet fragments are keyed by PetID. Jewels below are keyed by jewel Id.
	                if (petFragDic.ContainsKey(reward.pet.PetID))
	                {
	                    var theReward = petFragDic[reward.pet.PetID];
	                    theReward.Value = theReward.Value + (int)reward.Value;
	                }
                    else
                        petFragDic.Add(reward.pet.PetID, new CommonRewardData(CommonRewardType.PetFrag, reward.pet, (int)reward.Value));
	            }
	            else if (reward.RewardType == CommonRewardType.Jewel)
	            {
	                if (jewelFragDic.ContainsKey(reward.jewel.Id))
	                {
	                    var theReward = jewelFragDic[reward.jewel.Id];
	                    theReward.Value = theReward.Value + (int)reward.Value;
	                }
	                else
	                    jewelFragDic.Add(reward.jewel.Id, new CommonRewardData(CommonRewardType.Jewel, reward.jewel, (int)reward.Value));
	            }
	            else
	            {
	                switch (reward.RewardType)
	                {
	                    case CommonRewardType.Gold: goldNum += (int) reward.Value; break;
	                    case CommonRewardType.Diamond: diamondNum += (int)reward.Value; break;
	                    case CommonRewardType.Honour: honourNum += (int)reward.Value; break;
	                    case CommonRewardType.Melten: meltenNum += (int)reward.Value; break;
	                    case CommonRewardType.GuildGold: guildGoldNum += (int) reward.Value; break;
	                    case CommonRewardType.SoulCoin: soulCoinNum += (int) reward.Value; break;
	                    case CommonRewardType.CourageEssence: courageEssenceNum += (int) reward.Value; break;
                        // Any kind not handled above, such as Equip, Genius, Pet or Fashion, is
                        // kept unmerged and appended at the very end, in its original order.
                        default: cuiBieList.Add(reward); break;
	                }
	            }
	        }

	        // A currency is emitted only when its sum is positive, so a total of zero or less
	        // disappears from the result. The emit order (Gold, Diamond, Honour, Melten,
	        // GuildGold, CourageEssence, SoulCoin) differs from the switch order above, in that
	        // CourageEssence comes before SoulCoin.
	        if (goldNum > 0)
	            resultList.Add(new CommonRewardData(CommonRewardType.Gold, goldNum));

	        if (diamondNum > 0)
	            resultList.Add(new CommonRewardData(CommonRewardType.Diamond, diamondNum));

	        if (honourNum > 0)
	            resultList.Add(new CommonRewardData(CommonRewardType.Honour, honourNum));

	        if (meltenNum > 0)
	            resultList.Add(new CommonRewardData(CommonRewardType.Melten, meltenNum));

	        if (guildGoldNum > 0)
	            resultList.Add(new CommonRewardData(CommonRewardType.GuildGold, guildGoldNum));

	        if (courageEssenceNum > 0)
	            resultList.Add(new CommonRewardData(CommonRewardType.CourageEssence, courageEssenceNum));

	        if (soulCoinNum > 0)
	            resultList.Add(new CommonRewardData(CommonRewardType.SoulCoin, soulCoinNum));

            // Merged per-id entries come after all currencies, grouped by kind.
            foreach (var kv in itemDic)
                resultList.Add( kv.Value );

            foreach (var kv in geniusFragDic)
                resultList.Add(kv.Value);

            foreach (var kv in petFragDic)
                resultList.Add(kv.Value);

	        foreach (var kv in jewelFragDic)
	            resultList.Add(kv.Value);

            foreach (var rw in cuiBieList)
                resultList.Add(rw);

	        return resultList;
	    }

		/// <summary>
		/// Params form. Null elements are dropped, and the rest are passed on with no open or close
		/// delay. If every element is null, the list is empty and the main overload returns without
		/// opening a window.
		/// </summary>
		public static void ShowCommonRewardPopup(params CommonRewardData[] reward)
		{
			if (reward == null || reward.Length == 0)
				return;

			var rewardList = new List<CommonRewardData>();
			foreach (var rw in reward) {
				if (rw != null)
					rewardList.Add(rw);
			}

			ShowCommonRewardPopup(rewardList, 0, 0);
		}

		/// <summary>
		/// Opens the popup at once, with no merging and no delay, and hands ShowCallBack to the
		/// window under the "CallBack" key.
		/// </summary>
		public static void ShowCommonRewardPopup(List<CommonRewardData> rewardList, System.Action ShowCallBack)
		{
			if (rewardList == null || rewardList.Count == 0)
				return;

            MMUIManager.Instance.OpenWindow("CommonRewardPopup", MMUIHelper.Hash(
					                                 "RewardList", rewardList,
					                                 "Title", LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_97"),
					                                 "CallBack", ShowCallBack
				                                 ));
		}

		/// <summary>
		/// Opens the pet drawing result window with both a callback and a retry action. Nothing is
		/// merged.
		/// </summary>
		public static void ShowPetDrawingPopUp(List<CommonRewardData> rewardList, System.Action ShowCallBack, System.Action RetryAction)
		{
			if (rewardList == null || rewardList.Count == 0)
				return;

            MMUIManager.Instance.OpenWindow("PetDrawingRewardPopup", MMUIHelper.Hash(
                "RewardList", rewardList,
                "CallBack", ShowCallBack,
                "Retry", RetryAction));
		}

        /// <summary>
        /// Variant of the pet drawing window that passes a reward type string in place of the
        /// callback, alongside the retry action.
        /// </summary>
        public static void ShowPetDrawingPopUp(List<CommonRewardData> rewardList, System.Action RetryAction, string RewardType)
        {
            if (rewardList == null || rewardList.Count == 0)
                return;

            MMUIManager.Instance.OpenWindow("PetDrawingRewardPopup", MMUIHelper.Hash(
                "RewardList", rewardList,
                "Retry", RetryAction,
                "RewardType", RewardType));
        }

        /// <summary>
        /// The same string goes either under "Title" or, when isContent is true, under "Content".
        /// Only one of the two keys is ever sent. The list is not merged.
        /// </summary>
        public static void ShowCommonRewardPopup(List<CommonRewardData> rewardList, string content, bool isContent = false)
        {
            if (rewardList == null || rewardList.Count == 0)
                return;

            if (!isContent)
                MMUIManager.Instance.OpenWindow("CommonRewardPopup", MMUIHelper.Hash(
                                                     "RewardList", rewardList,
                                                     "Title", content
                                                 ));
            else
                MMUIManager.Instance.OpenWindow("CommonRewardPopup", MMUIHelper.Hash(
                                                     "RewardList", rewardList,
                                                     "Content", content
                                                 ));
        }

        /// <summary>
        /// Opens the source tips window for the given item, with no null check.
        /// </summary>
        public static void ShowPetSource(ItemInfo item)
        {
            MMUIManager.Instance.OpenWindow("SourceTipsPopup", MMUIHelper.Hash("ItemInfo", item));
        }

		/// <summary>
		/// Builds a weighted candidate list from every row of AllRandomDataList. Each row's
		/// ThisRandomType serves as the candidate id, and the weight column is chosen by Type. One
		/// candidate is picked, its id is cast to CommonRewardType, and that type decides how the
		/// reward's content or amount is produced.
		/// </summary>
		public static CommonRewardData GetARandomReward(RandomType Type)
		{
			var nList = new List<RandomObject>();
			for (int i = 0; i < LocalData.Instance.AllRandomDataList.Count; i++)
			{
				var obj = new RandomObject();
				obj.Id = LocalData.Instance.AllRandomDataList[i].ThisRandomType;
			    // Store reads no column, so those candidates keep whatever Weight a new
			    // RandomObject starts with.
			    switch (Type)
			        {
			        case RandomType.GoldOnce:
                        obj.Weight = LocalData.Instance.AllRandomDataList[i].GoldOnce;
			            break;
                    case RandomType.GoldTence:
                        obj.Weight = LocalData.Instance.AllRandomDataList[i].GoldTence;
			            break;
                    case RandomType.SilverOnce:
                        obj.Weight = LocalData.Instance.AllRandomDataList[i].SilverOnce;
			            break;
                    case RandomType.SilverTence:
                        obj.Weight = LocalData.Instance.AllRandomDataList[i].SilverTence;
			            break;
                    case RandomType.Store:
                        break;
			        }
				// Rows whose weight is zero or negative for this draw type are excluded, so they
				// can never be picked.
				if (obj.Weight > 0)
					nList.Add(obj);
			}

			// Asks RandomHelper for one pick from the weighted list and takes the first result.
			// The stored id must be a CommonRewardType value for the switch below to match.
			var m =(CommonRewardType)RandomHelper.GetRandomList<RandomObject>(nList, 1)[0].Id;
			switch (m)
			{
			case CommonRewardType.Diamond:
				return new CommonRewardData(CommonRewardType.Diamond, EDRandomHelper.GetRandomDiamondReward());
			case CommonRewardType.Item:
				// Item and GeniusFrag picks are delegated to EDRandomHelper with the same draw
				// type, and each is granted as a single unit.
				return new CommonRewardData(CommonRewardType.Item, EDRandomHelper.GetrandomItem(Type), 1);
			case CommonRewardType.GeniusFrag:
				return new CommonRewardData(CommonRewardType.GeniusFrag,
				                            EDRandomHelper.GetRandomGeniusFrag(Type), 1);
			case CommonRewardType.Genius:
				return new CommonRewardData(CommonRewardType.Genius,
				                            GeniusManager.Instance.GetRandomGenius(), 1);
            // Gold scales with the current hero level as 5·L² + 700·L + 1500. For example, level
            // 10 gives 500 + 7000 + 1500 = 9000, and level 1 gives 2205.
            case CommonRewardType.Gold:
                var level = User.Me.CurHero.CurLevel;
                var copperReward = 5*level*level + 700*level + 1500;
				return new CommonRewardData(CommonRewardType.Gold, copperReward );
			// Any other picked type is logged and replaced by a fixed Diamond reward of 1000.
			default:
					Debug.Log(m.ToString());
				return new CommonRewardData(CommonRewardType.Diamond, 1000);
			}
		}

		/// <summary>
		/// Applies each entry in list order through the single-entry overload. A null or empty list
		/// does nothing.
		/// </summary>
		public static void GetReward(List<CommonRewardData> theList, RewardSourceType rewardSource = RewardSourceType.Other)
		{
			if (theList == null || theList.Count == 0)
				return;

			foreach (var data in theList)
			{
				GetReward(data, rewardSource);
			}
		}

		private static void AntiCheatEvent(bool isBefore, CommonRewardType type, int num)
		{
		}

		/// <summary>
		/// Adds one reward to the player's state according to its kind. VipValue and any kind
		/// without a case change nothing. This method only changes state: it opens no popup, and
		/// for Diamond and Gold it writes no money log.
		/// </summary>
		public static void GetReward(CommonRewardData data, RewardSourceType rewardSource = RewardSourceType.Other)
		{

			switch (data.RewardType)
			{
				case CommonRewardType.GeniusFrag:
                    AntiCheatEvent(true, data.RewardType, User.Me.CurHero.GeniusFragList[data.Genius.Id]);
					User.Me.CurHero.GainGeniusFrag(data.Genius.Id, (int) data.Value,rewardSource);
                    AntiCheatEvent(false, data.RewardType, User.Me.CurHero.GeniusFragList[data.Genius.Id]);
					break;
				case CommonRewardType.VipValue:
					break;
				case CommonRewardType.GuildGold:
                    AntiCheatEvent(true, data.RewardType, GuildDataManager.Instance.MyGuildGoldNumber);
                    GuildDataManager.Instance.MyGuildGoldNumber += (int)data.Value;
                    AntiCheatEvent(false, data.RewardType, GuildDataManager.Instance.MyGuildGoldNumber);
					break;
				case CommonRewardType.Item:
                    AntiCheatEvent(true, data.RewardType, ItemManager.Instance.GetItemNumById(data.Item.ID));
					User.Me.CurHero.AddNewItem(data.Item, (int) data.Value,rewardSource);
                    AntiCheatEvent(false, data.RewardType, ItemManager.Instance.GetItemNumById(data.Item.ID));
					break;
				case CommonRewardType.Equip:
					User.Me.CurHero.ForceAddEquipToBag(data.Equip,rewardSource);
					break;
				// Diamond and Gold are added here without any log call. RewardFigureOut is the
				// method in this class that logs Diamond, Gold and Melten totals for a list.
				case CommonRewardType.Diamond:
					User.Me.CurHero.Diamond += (int)data.Value;
					break;
				case CommonRewardType.Gold:
					User.Me.CurHero.Gold += (int) data.Value;
					break;
				// Honour raises both the spendable amount and the lifetime total by the same
				// value.
				case CommonRewardType.Honour:
                    AntiCheatEvent(true, data.RewardType, User.Me.CurHero.CurrentHonour);
					User.Me.CurHero.CurrentHonour += (int)data.Value;
					User.Me.CurHero.TotalHonour += (int)data.Value;
                    AntiCheatEvent(false, data.RewardType, User.Me.CurHero.CurrentHonour);
					break;
				case CommonRewardType.Melten:
                    AntiCheatEvent(true, data.RewardType, User.Me.CurHero.MeltValue);
					User.Me.CurHero.MeltValue += (int) data.Value;
                    AntiCheatEvent(false, data.RewardType, User.Me.CurHero.MeltValue);
					break;
				case CommonRewardType.CourageEssence:
					WorldBossManager.Instance.MyCourageEssenceNumber += (int)data.Value;
					break;
				// An unowned genius first receives unlockNextLevelHonour fragments, read from a
				// copy, and then a fresh copy of the genius itself. An owned genius is converted
				// into ChangeFragNum fragments instead. In both cases data.Value is ignored.
				case CommonRewardType.Genius:
					if (!User.Me.CurHero.ContainsGenius(data.Genius)) {
						GeniusInfo geniuscopy = data.Genius.GetCopy(); 
						int needNum = (int)geniuscopy.unlockNextLevelHonour;
						User.Me.CurHero.GainGeniusFrag(data.Genius.Id, needNum,rewardSource);
						User.Me.CurHero.GainNewGenius(data.Genius.GetCopy());
					} else {
						User.Me.CurHero.GainGeniusFrag(data.Genius.Id, (int) data.Genius.ChangeFragNum,rewardSource);
					}
					break;
                // Adds a copy of the fashion and logs the production of one unit.
                case CommonRewardType.Fashion:
                    User.Me.CurHero.AddNewFashionToBag(data.fashion.GetCopy());

                    IxviVexDataLog.LogItemProduce(data.fashion.FasionId, data.fashion.FaName, 1, 1, rewardSource, (int)IxviVexDataLog.ChangeType.FashionReward);
                    break;
                // Looks up the fashion by the reward id and adds a copy of it. The braces scope
                // the local variable fashion to this case.
                case CommonRewardType.FashionReward:
                    {
                        var fashion = FashionManager.Instance.GetFashionByRewardId(data.FashionReward.RewardId).GetCopy();
                        User.Me.CurHero.AddNewFashionToBag(fashion);

                        IxviVexDataLog.LogItemProduce(fashion.FasionId, fashion.FaName, 1, 1, rewardSource, (int)IxviVexDataLog.ChangeType.FashionReward); 
                        break;
                    }
				case CommonRewardType.PetFrag:
					AntiCheatEvent(true, data.RewardType, PetManager.Instance.GetPetFragNum(data.pet.PetID));
					PetManager.Instance.AddPetFragNum(data.pet.PetID, (int)data.Value, rewardSource);
					AntiCheatEvent(false, data.RewardType, PetManager.Instance.GetPetFragNum(data.pet.PetID));
					break;
				// The pet is looked up in the full catalog by PetID. If the player already has it,
				// the pet converts into ChangeFragNum fragments. Otherwise NextStarUnlockNum
				// fragments are granted and the pet is generated. Both counts come from the
				// reward's own pet object, not from the catalog entry.
				case CommonRewardType.Pet:
					PetInfo petCopy = PetManager.Instance.AllPetList[data.pet.PetID];
					if (PetManager.Instance.CurrentPetList.Contains(petCopy))
					{
						PetManager.Instance.AddPetFragNum(data.pet.PetID, (int)data.pet.ChangeFragNum, rewardSource);
					}
					else
					{
						PetManager.Instance.AddPetFragNum(data.pet.PetID, (int)data.pet.NextStarUnlockNum, rewardSource);
						PetManager.Instance.GeneratePet(petCopy);
					}
					break;
			    // Adds the jewel to the bag and to GameCountManager's count. It then logs the
			    // production together with the bag count read after the gain.
			    case CommonRewardType.Jewel:
					AntiCheatEvent(true, data.RewardType, JewelManager.Instance.JewelsBag[data.jewel.Id]);
					JewelManager.Instance.GainNewJewel(data.jewel, (int) data.Value);
			        GameCountManager.Instance.AddJewel(data.jewel.Id, (int)data.Value);
					AntiCheatEvent(false, data.RewardType, JewelManager.Instance.JewelsBag[data.jewel.Id]);
                    IxviVexDataLog.LogItemProduce(data.jewel.Id, data.jewel.Name, (int)data.Value, JewelManager.Instance.JewelsBag[data.jewel.Id], rewardSource, (int)IxviVexDataLog.ChangeType.GetByOther);
			        break;
				default:
			        break;
			}
		}

		/// <summary>
		/// Sums Diamond, Gold and Melten amounts across the list and writes one money log per
		/// currency whose sum is positive. Each log also passes the hero's balance as read at log
		/// time, so it reflects whatever GetReward has already applied. Example: Diamond 50,
		/// Diamond 30 and Gold 100 give one Diamond log of 80 and one Gold log of 100, with no
		/// Melten log.
		/// </summary>
		public static void RewardFigureOut(List<CommonRewardData> theList, IxviVexDataLog.ChangeType changeType)
		{
			if (theList == null || theList.Count == 0)
				return;

			int tempdiamond = 0;
			int tempgold = 0;
			int tempMelten = 0;

			foreach (var data in theList)
			{
				if (data.RewardType == CommonRewardType.Diamond)
				{
					tempdiamond += (int)data.Value;
				}
				if (data.RewardType == CommonRewardType.Gold)
				{
					tempgold += (int)data.Value;
				}
				if (data.RewardType == CommonRewardType.Melten)
				{
					tempMelten += (int)data.Value;
				}
			}

			if (tempdiamond > 0)
			{
				
				IxviVexDataLog.LogMoney(IxviVexDataLog.MoneyType.Diamond, tempdiamond, User.Me.CurHero.Diamond, changeType);
			}

			if (tempgold > 0)
			{
				IxviVexDataLog.LogMoney(IxviVexDataLog.MoneyType.Gold, tempgold, (int)User.Me.CurHero.Gold, changeType);
			}

			if (tempMelten > 0)
			{
				IxviVexDataLog.LogMoney(IxviVexDataLog.MoneyType.Melten, tempMelten, User.Me.CurHero.MeltValue, changeType);
			}
		}

		/// <summary>
		/// Params form. Copies the elements in order, without filtering nulls, and passes them on
		/// with the change type.
		/// </summary>
		public static void RewardFigureOut(IxviVexDataLog.ChangeType changeType, params CommonRewardData[] reward)
		{
			if (reward == null || reward.Length == 0)
				return;

			var rewardlist = new List<CommonRewardData>();
			for (int i = 0; i < reward.Length; i++)
			{
				rewardlist.Add(reward[i]);
			}
			RewardFigureOut(rewardlist, changeType);
		}

		/// <summary>
		/// Tells the player that a currency is short. Diamond shows a normal message whose callback
		/// opens the purchase window, and returns without opening the short popup. Every other
		/// listed type adds one localized line and opens ShortPopUpWindow. A type with no case
		/// opens that window with an empty message list.
		/// </summary>
		public static void ShowLack(UsedItemType thetype)
		{
			List<string> message = new List<string>();
			switch (thetype)
			{
				case UsedItemType.Diamond:
					Action Callback = () =>
					{
                        MMUIManager.Instance.OpenWindow("EDPurchasePopup");
					};
					MessageHelper.ShowNormalMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_559"), Callback, false);
					return; 
				case UsedItemType.Gold:
					message.Add(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_40"));
					break;
				case UsedItemType.Friend:
					message.Add(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_41"));
					break;
                case UsedItemType.Fashion:
				    message.Add(LocalizationHelper.FormatString("LOCAL_TEXT_CS_560"));
				    break;
			    case UsedItemType.GuildGold:
                    message.Add(LocalizationHelper.FormatString("LOCAL_TEXT_CS_561"));
			        break;
			    case UsedItemType.CourageEssence:
                    message.Add(LocalizationHelper.FormatString("LOCAL_TEXT_CS_562"));
			        break;
			    case UsedItemType.PetCoin:
			        message.Add(LocalizationHelper.FormatString("LOCAL_TEXT_CS_563"));
			        break;
			}
            MMUIManager.Instance.OpenWindow("ShortPopUpWindow", MMUIHelper.Hash(
				                                 "MessageList", message
			                                 ));

		}

		/// <summary>
		/// For a jewel choose box, UsedValue is read as a jewel level. Every jewel of that level is
		/// offered once, in four passes, so the list is grouped as Strength, Agility, Intelligence,
		/// then Spirit, and jewels with any other effect type are left out. Other box types look up
		/// a prepared list in ChooseRewardDic by UsedValue. A ManyChooseBox uses the multi-choice
		/// window; the rest use the single-choice window.
		/// </summary>
		public static void ShowChooseReward(ItemInfo item)
		{
			if (item.ThisItemType == ItemType.JewelChooseBox)
			{
				var dic = new List<CommonRewardData>();
				int level = (int) item.UsedValue;
				Dictionary<ObscuredInt, JewelBaseInfo> temp = JewelManager.Instance.AllJewelList;
				foreach (var info in temp )
				{
						if (info.Value.Level == level && info.Value.JewelEffectlType == JewelEffectType.Strength)
							dic.Add(new CommonRewardData(CommonRewardType.Jewel, info.Value, 1));
				}
				foreach (var info in temp )
				{
						if (info.Value.Level == level && info.Value.JewelEffectlType == JewelEffectType.Agility)
							dic.Add(new CommonRewardData(CommonRewardType.Jewel, info.Value, 1));
				}

				foreach (var info in temp )
				{
						if (info.Value.Level == level && info.Value.JewelEffectlType == JewelEffectType.Intelligence)
							dic.Add(new CommonRewardData(CommonRewardType.Jewel, info.Value, 1));
				}

				foreach (var info in temp )
				{
						if (info.Value.Level == level && info.Value.JewelEffectlType == JewelEffectType.Spirit)
							dic.Add(new CommonRewardData(CommonRewardType.Jewel, info.Value, 1));
				}
				MMUIManager.Instance.OpenWindow("ChooseRewardPopup", MMUIHelper.Hash(
					                                 "RewardList", dic,
					                                 "ItemInfo", item
				                                 ));
			}
			 else if (item.ThisItemType == ItemType.ManyChooseBox)
			{
				var dic = ItemManager.Instance.ChooseRewardDic[(int) item.UsedValue];
                MMUIManager.Instance.OpenWindow("ChooseManyRewardPopup", MMUIHelper.Hash(
                                                     "RewardList", dic,
                                                     "ItemInfo", item
                                                 ));
			}
			else
			{
				var dic = ItemManager.Instance.ChooseRewardDic[(int) item.UsedValue];
                MMUIManager.Instance.OpenWindow("ChooseRewardPopup", MMUIHelper.Hash(
                                                     "RewardList", dic,
                                                     "ItemInfo", item
                                                 ));
			}
		}

		/// <summary>
		/// Makes target clickable. If target has no BoxCollider, one is added and sized to the
		/// UIWidget's width and height with zero depth, so a UIWidget must be present in that case;
		/// an existing collider is left at its size. A UIButton is added if missing. The click
		/// handler is assigned with =, so it replaces any earlier onClick handler with one that
		/// shows the tips for reward.
		/// </summary>
		public static void AddButtonEvent(GameObject target, CommonRewardData reward)
		{
			if (target.GetComponent<BoxCollider>() == null) {
				BoxCollider box = target.AddComponent<BoxCollider>();
				box.size = new Vector3(target.GetComponent<UIWidget>().width * 1f,
				                       target.GetComponent<UIWidget>().height * 1f, 0f);
			}

			if (target.GetComponent<UIButton>() == null)
			{
				target.AddComponent<UIButton>();
			}
			var button = target.GetComponent<UIButton>();
			UIEventListener.Get(target).onClick = (thebtn) =>{
				ShowCommonRewardTips(reward);
			};
		}

		/// <summary>
		/// Same collider and button setup as above, but no click handler is attached.
		/// </summary>
		public static void AddButtonEvent(GameObject target)
		{
			if (target.GetComponent<BoxCollider>() == null) {
				BoxCollider box = target.AddComponent<BoxCollider>();
				box.size = new Vector3(target.GetComponent<UIWidget>().width * 1f,
					target.GetComponent<UIWidget>().height * 1f, 0f);
			}

			if (target.GetComponent<UIButton>() == null)
			{
				target.AddComponent<UIButton>();
			}
		}

		/// <summary>
		/// Reparents the given object itself rather than a new instance, then sets its scale and
		/// position. Both are local, so they are relative to target.
		/// </summary>
		public static GameObject AddPrefab(Transform target, GameObject prefab, Vector3 scale, Vector3 position)
		{
			prefab.transform.parent = target;
			prefab.transform.localScale = scale;
			prefab.transform.localPosition = position;
			return prefab;
		}

		/// <summary>
		/// Checks and deducts the cost in one step. The method returns true only when the amount
		/// was deducted, and on a shortfall it shows ShortLack-style feedback through ShowLack and
		/// returns false. A type with no case returns false and shows nothing. Example: with Gold
		/// 500, a value of 200 leaves 300 and returns true, while a value of 600 leaves 500, shows
		/// the Gold message and returns false.
		/// </summary>
		public static bool IsCostAvailable(UsedItemType type, int value,string itemName = "purchase",IxviVexDataLog.ConsumeChangeType changeType = IxviVexDataLog.ConsumeChangeType.Other)
		{
			bool isAvailable = false;
			switch (type)
			{
				case UsedItemType.Diamond:
			        // Diamond alone calls CheckDiamond before comparing. On success it also
			        // reports a purchase under itemName and logs the spend with the remaining
			        // balance.
			        GameCountManager.Instance.CheckDiamond();
					if (User.Me.CurHero.Diamond >= value)
					{
						User.Me.CurHero.Diamond -= value;
						isAvailable = true;
                        DataAnalysisManager.SharedInstance.OnPurchase(itemName, value);
                        IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.Diamond, value, User.Me.CurHero.Diamond, changeType);
					}
					else
					{
						isAvailable = false;
						ShowLack(type);
					}
						
					break;
				case UsedItemType.Gold:
					if (User.Me.CurHero.Gold >= value)
					{
						isAvailable = true;
						User.Me.CurHero.Gold -= value;
                        IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.Gold, value, (int)User.Me.CurHero.Gold, changeType);
					}
					else
					{
						isAvailable = false;
						ShowLack(type);
					}
					break;
				case UsedItemType.Friend:
					if (User.Me.CurHero.FriendCoin >= value)
					{
						isAvailable = true;
						User.Me.CurHero.FriendCoin -= value;
                        IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.FriendCoin, value, User.Me.CurHero.FriendCoin, changeType);
					}
					else
					{
						ShowLack(type);
					}
					break;
				case UsedItemType.GuildGold:
					if (GuildDataManager.Instance.MyGuildGoldNumber >= value)
					{
						isAvailable = true;
						GuildDataManager.Instance.MyGuildGoldNumber -= value;
                        IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.GuildCoin, value, GuildDataManager.Instance.MyGuildGoldNumber, changeType);
					}
					else
					{
						ShowLack(type);
					}
					break;
				case UsedItemType.CourageEssence:
					if (WorldBossManager.Instance.MyCourageEssenceNumber >= value)
					{
						isAvailable = true;
						WorldBossManager.Instance.MyCourageEssenceNumber -= value;
                        IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.CourageEssence, value, WorldBossManager.Instance.MyCourageEssenceNumber, changeType);
					}
					else
					{
						ShowLack(type);
					}
					break;
				// Fashion and PetCoin are paid with inventory items, looked up by fixed ids in
				// AllItemDic and spent through UseItem. No consume log is written here for them.
				case UsedItemType.Fashion:
                    if (User.Me.CurHero.ItemInfoList[ItemManager.Instance.AllItemDic[1]] >= value)
                    {
                        isAvailable = true;
                        ItemManager.Instance.UseItem(1, value);
                    }
                    else
                    {
                        ShowLack(type);
                    }
                    break;
                case UsedItemType.PetCoin:
                    if (User.Me.CurHero.ItemInfoList[ItemManager.Instance.AllItemDic[22]] >= value)
                    {
                        isAvailable = true;
                        ItemManager.Instance.UseItem(22, value);
                    }
                    else
                    {
                        ShowLack(type);
                    }
                    break;
			}

			return isAvailable;
		}

		public static void ShowCommonRewardTips(CommonRewardData reward )
	    {
            MMUIManager.Instance.OpenWindow("EDCommonTipsPopup", MMUIHelper.Hash("ThisReward", reward));
	    }

		/// <summary>
		/// Builds one reward entry from a type, an id and an amount. Genius, GeniusFrag and PetFrag
		/// wrap copies of catalog entries, while Item and Pet wrap the catalog entries themselves.
		/// Pet always has an amount of 1, and Fashion and FashionReward ignore value. Jewel stores
		/// only the id with the amount. The currency kinds use just the amount. Any other type
		/// returns null, so callers must handle a null result.
		/// </summary>
		public static CommonRewardData GetCommonReward(CommonRewardType type, int RewardID, int value)
		{
			if (type == CommonRewardType.Genius || type == CommonRewardType.GeniusFrag) {
			    var itemcopy = GeniusManager.Instance.GetGeniusInfoById(RewardID).GetCopy();
                return new CommonRewardData(type, itemcopy, value);
			}

			if (type == CommonRewardType.Item) {
				return new CommonRewardData(type, ItemManager.Instance.AllItemDic[RewardID], value);
			}

			if (type == CommonRewardType.Pet)
			{
				return new CommonRewardData(type, PetManager.Instance.AllPetList[RewardID], 1);
			}
			if (type == CommonRewardType.PetFrag) {
				var thepetcopy = PetManager.Instance.AllPetList[RewardID].GetCopy();
				return new CommonRewardData(type, thepetcopy, value);
			}
            if (type == CommonRewardType.Fashion)
            {
                // Fashion is found by matching RewardId against FashionInfoList, not by a fashion
                // id.
                var fa = FashionManager.Instance.FashionInfoList.Find(t => t.RewardId == RewardID).GetCopy();
                return new CommonRewardData(type, fa);
            }
            if (type == CommonRewardType.FashionReward)
            {
                return new CommonRewardData(type, new FashionRewardClass(RewardID));
            }
            if (type == CommonRewardType.Jewel)
            {
                return new CommonRewardData(type, RewardID, value);
            }
            if (type == CommonRewardType.Gold || type == CommonRewardType.Diamond || type == CommonRewardType.Honour ||
                type == CommonRewardType.Melten || type == CommonRewardType.GuildGold || type == CommonRewardType.VipValue || type == CommonRewardType.CourageEssence ||
                type == CommonRewardType.SoulCoin)
            {
                var temp = new CommonRewardData(type, value);
                return temp;
            }
            return null;
		}

	    /// <summary>
	    /// While a spine animation is open, opening the chest window is queued with SpineManager to
	    /// run later. Otherwise the window opens at once.
	    /// </summary>
	    public static void ShowStageChest(EDStageChestInfo chest)
	    {
	        if (SpineManager.Instance.IsSpineOpen)
	        {
	            SpineManager.Instance.AddSpineQueue(() =>
	            {
                    MMUIManager.Instance.OpenWindow("GeniusChestPopup", MMUIHelper.Hash("StageChest", chest));
	            });
	        }
	        else
            {
                MMUIManager.Instance.OpenWindow("GeniusChestPopup", MMUIHelper.Hash("StageChest", chest )); 
            }
            
	    }

	    /// <summary>
	    /// Same deferral rule as ShowStageChest, applied to the pet egg window with its reward list
	    /// and type key.
	    /// </summary>
	    public static void ShowPetChest(List<CommonRewardData> RewardList, string key)
	    {
	        if (SpineManager.Instance.IsSpineOpen)
	        {
	            SpineManager.Instance.AddSpineQueue(() =>
	            {
                    MMUIManager.Instance.OpenWindow("PetEggPopup", MMUIHelper.Hash("RewardList", RewardList, "Type", key));
	            });
	        }
            else
                MMUIManager.Instance.OpenWindow("PetEggPopup", MMUIHelper.Hash("RewardList", RewardList, "Type", key));
	    }
	}
}

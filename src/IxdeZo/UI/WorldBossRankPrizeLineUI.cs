/*
 * Draws one line of a rank reward table, for either world boss ranks or guild battle ranks, and
 * shows a reward tip when a reward frame is tapped. One of the two Init overloads fills the line:
 * it stores its data object, writes the rank text and shows the background on odd indices. For
 * each of the two reward slots it uses the reward type string to pick which of three icons to show
 * and which sprites to use. ShowPrize1 and ShowPrize2 are wired to the slot frames in LoadContent;
 * each reads the type back from the stored data and passes a CommonRewardData to RewardHelper.
 * Type strings are matched case-sensitively: world boss data uses lowercase names, and guild
 * battle data uses "SoulCoin" and "Item".
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
using XLua;

namespace IxdeZo.UI
{
    /// <summary>
    /// XLua attributes: Hotfix lets this class's methods be replaced from Lua, and LuaCallCSharp
    /// exposes the class to Lua scripts.
    /// </summary>
    [Hotfix]
    [LuaCallCSharp]
	public class WorldBossRankPrizeLineUI : MonoBehaviour
	{
		private GameObject insLabel;
		/// <summary>
		/// For each slot, every handled type turns on one of prizeNIcon, jewelNIcon and itemNIcon
		/// and turns off the other two. prizeNIcon carries fixed currency sprites; the other two
		/// take sprites looked up from the reward ID.
		/// </summary>
		private GameObject prize1Icon;
		private GameObject jewel1Icon;
		private GameObject item1Icon;
		/// <summary>
		/// Frame sprite of slot 1, which is also the tap target that opens the reward tip.
		/// </summary>
		private GameObject prize1K;
		private GameObject prize1Label;
		private GameObject prize2Icon;
		private GameObject jewel2Icon;
		private GameObject item2Icon;
		private GameObject prize2K;
		private GameObject prize2Label;
        /// <summary>
        /// Row background, shown on odd row indices to stripe the list.
        /// </summary>
        private GameObject bg;

		/// <summary>
		/// Each is set by the matching Init overload. ShowPrize reads its type from whichever one
		/// is non-null; if both are set, the guild battle one wins because it is checked second.
		/// </summary>
		private WorldBossRankRewardData thisReward;
		private GuildBattleRankRewardData thisBattleReward;
		void Awake()
		{
			LoadContent();
		}

		void LoadContent()
		{
			insLabel=MMUIHelper.FindDeepChild(gameObject,"insLabel").gameObject;
			prize1Icon=MMUIHelper.FindDeepChild(gameObject,"prize1Icon").gameObject;
			jewel1Icon=MMUIHelper.FindDeepChild(gameObject,"jewel1Icon").gameObject;
			item1Icon=MMUIHelper.FindDeepChild(gameObject,"item1Icon").gameObject;
			prize1K=MMUIHelper.FindDeepChild(gameObject,"prize1K").gameObject;
			prize1Label=MMUIHelper.FindDeepChild(gameObject,"prize1Label").gameObject;
			prize2Icon=MMUIHelper.FindDeepChild(gameObject,"prize2Icon").gameObject;
			jewel2Icon=MMUIHelper.FindDeepChild(gameObject,"jewel2Icon").gameObject;
			item2Icon=MMUIHelper.FindDeepChild(gameObject,"item2Icon").gameObject;
			prize2K=MMUIHelper.FindDeepChild(gameObject,"prize2K").gameObject;
			prize2Label=MMUIHelper.FindDeepChild(gameObject,"prize2Label").gameObject;
            bg = MMUIHelper.FindDeepChild(gameObject, "bg").gameObject;
			// Handlers are attached once here and read the stored data at tap time, so a tap shows
			// whatever the latest Init stored.
			UIEventListener.Get(prize1K).onClick=ShowPrize1;
			UIEventListener.Get(prize2K).onClick=ShowPrize2;
		}

		void ShowPrize1(GameObject button)
		{
			// Fallback tip of 100 gold, shown when no Init has run or the type string matches no
			// case.
			CommonRewardData data = new CommonRewardData(CommonRewardType.Gold, 100);
			string rewardType = string.Empty;

			if (thisReward != null)
			{
				rewardType = thisReward.RewardType1;
			}
			if (thisBattleReward != null)
			{
				rewardType = thisBattleReward.RewardType1;
			}

			switch (rewardType)
			{
                // The lowercase cases build from thisReward and "Item" builds from
                // thisBattleReward. Item and jewel rewards look up their definition by RewardID1
                // in the item dictionary or the jewel collection.
                case "diamond":
					data = new CommonRewardData(CommonRewardType.Diamond, thisReward.RewardNum1);
				break;
				case "guildGold":
					data = new CommonRewardData(CommonRewardType.GuildGold, thisReward.RewardNum1);
				break;
				case "gold":
					data = new CommonRewardData(CommonRewardType.Gold, thisReward.RewardNum1);
				break;
				case "honor":
					data = new CommonRewardData(CommonRewardType.Honour, thisReward.RewardNum1);
				break;
				case "item":
					data = new CommonRewardData(CommonRewardType.Item,ItemManager.Instance.AllItemDic[thisReward.RewardID1],thisReward.RewardNum1);
				break;
				case "jewel":
					data = new CommonRewardData(CommonRewardType.Jewel, JewelManager.Instance.AllJewelList[thisReward.RewardID1],thisReward.RewardNum1);
				break;
				case "courageEssence":
					data = new CommonRewardData(CommonRewardType.CourageEssence,  thisReward.RewardNum1);
				break;
				// SoulCoin returns early, so tapping a SoulCoin slot shows no tip at all.
				case "SoulCoin":
					return;
				case "Item":
					data = new CommonRewardData(CommonRewardType.Item,ItemManager.Instance.AllItemDic[thisBattleReward.RewardID1],thisBattleReward.RewardNum1);
				break;
			}

			RewardHelper.ShowCommonRewardTips(data);
		}
		
		/// <summary>
		/// Mirror of ShowPrize1 for the second slot, reading RewardType2, RewardID2 and RewardNum2.
		/// </summary>
		void ShowPrize2(GameObject button)
		{

			CommonRewardData data = new CommonRewardData(CommonRewardType.Gold, 100);
			string rewardType = string.Empty;
			
			if (thisReward != null)
			{
				rewardType = thisReward.RewardType2;
			}
			if (thisBattleReward != null)
			{
				rewardType = thisBattleReward.RewardType2;
			}
			
			switch (rewardType)
			{
                case "diamond":
					data = new CommonRewardData(CommonRewardType.Diamond, thisReward.RewardNum2);
				break;
				case "guildGold":
					data = new CommonRewardData(CommonRewardType.GuildGold, thisReward.RewardNum2);
				break;
				case "gold":
					data = new CommonRewardData(CommonRewardType.Gold, thisReward.RewardNum2);
				break;
				case "honor":
					data = new CommonRewardData(CommonRewardType.Honour, thisReward.RewardNum2);
				break;
				case "item":
					data = new CommonRewardData(CommonRewardType.Item,ItemManager.Instance.AllItemDic[thisReward.RewardID2],thisReward.RewardNum2);
				break;
				case "jewel":
					data = new CommonRewardData(CommonRewardType.Jewel, JewelManager.Instance.AllJewelList[thisReward.RewardID2],thisReward.RewardNum2);
				break;
				case "courageEssence":
					data = new CommonRewardData(CommonRewardType.CourageEssence,  thisReward.RewardNum2);
				break;
				case "SoulCoin":
					return;
				case "Item":
				data = new CommonRewardData(CommonRewardType.Item,ItemManager.Instance.AllItemDic[thisBattleReward.RewardID2],thisBattleReward.RewardNum2);
				break;
			}
			
			RewardHelper.ShowCommonRewardTips(data);
		}



		/// <summary>
		/// For world boss ranks; i is the row's position in the list and only decides the
		/// background stripe.
		/// </summary>
		public void Init(WorldBossRankRewardData data, int i)
		{
			thisReward=data;
			insLabel.GetComponent<UILabel>().text = data.Rank;
            bg.SetActive(false);
            // Odd i shows the background, so rows 1, 3 and 5 are striped; a negative odd i gives
            // -1 here and leaves the row plain.
            if ((i % 2) == 1)
            {
                bg.SetActive(true);
            }

			// A type string that matches no case leaves slot 1's icons and frame as an earlier
			// Init set them, while the count label below is still rewritten.
			switch (data.RewardType1)
			{
                case "gold":
				prize1Icon.SetActive(true);
				item1Icon.SetActive(false);
				jewel1Icon.SetActive(false);
				// Gold and courageEssence share one frame sprite, and diamond and guildGold share
				// another.
				prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_1";
				prize1K.GetComponent<UISprite>().spriteName = "kuang_5";
				break;
                case "diamond":
				prize1Icon.SetActive(true);
				item1Icon.SetActive(false);
				jewel1Icon.SetActive(false);
				prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_2";
				prize1K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				case "guildGold":
				prize1Icon.SetActive(true);
				item1Icon.SetActive(false);
				jewel1Icon.SetActive(false);
				prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_15";
				prize1K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				case "item":
				prize1Icon.SetActive(false);
				item1Icon.SetActive(true);
				jewel1Icon.SetActive(false);
				// Item and jewel sprites come from the looked-up definition, so RewardID1 must be
				// a key present in the manager's collection when Init runs.
				item1Icon.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(ItemManager.Instance.AllItemDic[thisReward.RewardID1]);
				prize1K.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemFrameSpriteName(ItemManager.Instance.AllItemDic[thisReward.RewardID1]);
				break;
				case "jewel":
				prize1Icon.SetActive(false);
				item1Icon.SetActive(false);
				jewel1Icon.SetActive(true);
				jewel1Icon.GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelSpriteName(JewelManager.Instance.AllJewelList[thisReward.RewardID1]);
				prize1K.GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelFrameName(JewelManager.Instance.AllJewelList[thisReward.RewardID1]);
				break;
                case "courageEssence":
				prize1Icon.SetActive(true);
				item1Icon.SetActive(false);
				jewel1Icon.SetActive(false);
				prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_21";
				prize1K.GetComponent<UISprite>().spriteName = "kuang_5";
				break;
			}
			// The count is shown with an x prefix; a RewardNum1 of 50 displays "x50".
			prize1Label.GetComponent<UILabel>().text = "x" + data.RewardNum1.ToString();
			
			// Slot 2 repeats the slot 1 mapping with RewardType2, RewardID2 and RewardNum2.
			switch (data.RewardType2)
			{
                case "gold":
				prize2Icon.SetActive(true);
				item2Icon.SetActive(false);
				jewel2Icon.SetActive(false);
				prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_1";
				prize2K.GetComponent<UISprite>().spriteName = "kuang_5";
				break;
				case "diamond":
				prize2Icon.SetActive(true);
				item2Icon.SetActive(false);
				jewel2Icon.SetActive(false);
				prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_2";
				prize2K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
                case "guildGold":
				prize2Icon.SetActive(true);
				item2Icon.SetActive(false);
				jewel2Icon.SetActive(false);
				prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_15";
				prize2K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				case "item":
				prize2Icon.SetActive(false);
				item2Icon.SetActive(true);
				jewel2Icon.SetActive(false);
				item2Icon.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(ItemManager.Instance.AllItemDic[thisReward.RewardID2]);
				prize2K.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemFrameSpriteName(ItemManager.Instance.AllItemDic[thisReward.RewardID2]);
				break;
				case "jewel":
				prize2Icon.SetActive(false);
				item2Icon.SetActive(false);
				jewel2Icon.SetActive(true);
				jewel2Icon.GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelSpriteName(JewelManager.Instance.AllJewelList[thisReward.RewardID2]);
				prize2K.GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelFrameName(JewelManager.Instance.AllJewelList[thisReward.RewardID2]);
				break;
                case "courageEssence":
				prize2Icon.SetActive(true);
				item2Icon.SetActive(false);
				jewel2Icon.SetActive(false);
				prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_21";
				prize2K.GetComponent<UISprite>().spriteName = "kuang_5";
				break;
			}
			prize2Label.GetComponent<UILabel>().text = "x" + data.RewardNum2.ToString();
		}

		/// <summary>
		/// For guild battle ranks. Only SoulCoin and Item are handled, and Item reads its
		/// definition through the data argument directly.
		/// </summary>
		public void Init(GuildBattleRankRewardData data, int i)
		{
			thisBattleReward=data;
			insLabel.GetComponent<UILabel>().text = data.Rank;
			bg.SetActive(false);

			if ((i % 2) == 1)
			{
				bg.SetActive(true);
			}
			
			switch (data.RewardType1)
			{
                case "SoulCoin":
				prize1Icon.SetActive(true);
				item1Icon.SetActive(false);
				jewel1Icon.SetActive(false);
				// SoulCoin gets a fixed currency sprite on the prize icon, but tapping it shows no
				// tip because ShowPrize returns early for this type.
				prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_22";
				prize1K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				case "Item":
				prize1Icon.SetActive(false);
				item1Icon.SetActive(true);
				jewel1Icon.SetActive(false);
				item1Icon.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(ItemManager.Instance.AllItemDic[data.RewardID1]);
				prize1K.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemFrameSpriteName(ItemManager.Instance.AllItemDic[data.RewardID1]);
				break;
			}
			prize1Label.GetComponent<UILabel>().text = "x" + data.RewardNum1.ToString();
			
			switch (data.RewardType2)
			{
				case "SoulCoin":
				prize2Icon.SetActive(true);
				item2Icon.SetActive(false);
				jewel2Icon.SetActive(false);
				prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_22";
				prize2K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				case "Item":
				prize2Icon.SetActive(false);
				item2Icon.SetActive(true);
				jewel2Icon.SetActive(false);
				item2Icon.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(ItemManager.Instance.AllItemDic[data.RewardID2]);
				prize2K.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemFrameSpriteName(ItemManager.Instance.AllItemDic[data.RewardID2]);
				break;
			}
			prize2Label.GetComponent<UILabel>().text = "x" + data.RewardNum2.ToString();
		}
	}
}

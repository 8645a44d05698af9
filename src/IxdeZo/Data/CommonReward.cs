/*
 * Describes one reward as a type, an amount and, depending on the type, a link to an equip, item,
 * genius, fashion, pet or jewel object. A reward can be built straight from objects, from a type,
 * id and amount resolved through the managers' tables, or from a CommonRewardSaveData record.
 * GetSaveData and GetJson go the other way and write the type as its enum name with an id and
 * amount. Equipment is kept as nested equip data rather than an id. The id-based and save-based
 * constructors read GeniusManager, ItemManager, PetManager and JewelManager, so those tables must
 * be filled first.
 */
using System;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
	public class CommonRewardSaveData
	{
		/// <summary>
		/// Holds the enum name written by GetSaveData, which is read back with Enum.Parse.
		/// </summary>
		public string RewardType;
		public int Value;
		public int ID;
		public EquipSaveData equipSaveData;

		/// <summary>
		/// Every record starts with non-null equip data, so non-equip records still carry an empty
		/// nested object.
		/// </summary>
		public CommonRewardSaveData()
		{
			equipSaveData = new EquipSaveData();
		}
	}

	[CSharpCallLua]
	[Hotfix]
	public class CommonRewardData : IComparable<CommonRewardData>
	{

		/// <summary>
		/// Only the field that matches RewardType is set by the constructors. The others stay null.
		/// </summary>
		public EquipInfo Equip;
		public ItemInfo Item;
		public GeniusInfo Genius;
		public FashionInfo fashion;
		public FashionRewardClass FashionReward;	// 好感度发放物品
		public PetInfo pet;
        public JewelBaseInfo jewel;
		/// <summary>
		/// Gives the amount. The equip and fashion constructors fix it at 1.
		/// </summary>
		public ObscuredInt Value;

        private CommonRewardType __RewardType;

        /// <summary>
        /// Used for currency-like rewards that need no linked object.
        /// </summary>
        public CommonRewardData(CommonRewardType rewardType, int value)
		{
			RewardType = rewardType;
			Value = value;
		}

		public CommonRewardData(CommonRewardType rewardType, EquipInfo equip)
		{
			RewardType = rewardType;
			Equip = equip;
			Value = 1;
		}

        public CommonRewardData(CommonRewardType rewardType, FashionInfo fashion)
        {
            RewardType = rewardType;
            this.fashion = fashion;
            Value = 1;
        }

        public CommonRewardData(CommonRewardType rewardType, FashionRewardClass fashionReward)
		{
			RewardType = rewardType;
			FashionReward = fashionReward;
			Value = 1;
		}

		public CommonRewardData(CommonRewardType rewardType, ItemInfo item, int value)
		{
			RewardType = rewardType;
			Item = item;
			Value = value;
		}

		public CommonRewardData(CommonRewardType rewardType, GeniusInfo genius, int value)
		{
			RewardType = rewardType;
			Genius = genius;
			Value = value;
		}

        public CommonRewardData(CommonRewardType rewardType, JewelBaseInfo jewel, int value)
        {
            this.RewardType = rewardType;
            this.jewel = jewel;
            this.Value = value;
        }

        public CommonRewardData(CommonRewardType rewardType, PetInfo pet, int value)
        {
            this.RewardType = rewardType;
            this.pet = pet;
            this.Value = value;
        }

		/// <summary>
		/// 根据id和奖励种类发放奖励
		/// </summary>
		/// <param name="rewardType"></param>
		/// <param name="id"></param>
        /// <param name="value"></param>
        public CommonRewardData(CommonRewardType rewardType, int id, int value)
		{
			// For Gold, Diamond, Honour, Melten, GuildGold, VipValue, CourageEssence and SoulCoin,
			// the id is ignored. Types not listed, Equip among them, go to default and leave
			// RewardType at the enum's default value and Value unset.
			switch (rewardType)
			{
				case CommonRewardType.Gold:

				case CommonRewardType.Diamond:

				case CommonRewardType.Honour:

				case CommonRewardType.Melten:

				case CommonRewardType.GuildGold:

                case CommonRewardType.VipValue:

                case CommonRewardType.CourageEssence:
					RewardType = rewardType;
					Value = value;
					break;

				case CommonRewardType.GeniusFrag:
				case CommonRewardType.Genius:
					// Find returns null when no genius has this id, so Genius can be null
					// afterwards without any error.
					GeniusInfo geInfo = GeniusManager.Instance.AllGeniusList.Find(ge => ge.Id == id);
					RewardType = rewardType;
					Genius = geInfo;
					Value = value;
					break;

				case CommonRewardType.Item:
					// The dictionary indexer throws KeyNotFoundException for an unknown item id.
					ItemInfo itemInfo = ItemManager.Instance.AllItemDic[id];
					RewardType = rewardType;
					Item = itemInfo;
					Value = value;
					break;

                // PetFrag and Pet resolve the same pet by id. Only RewardType tells a fragment
                // from a whole pet.
                case CommonRewardType.PetFrag:
                    pet = PetManager.Instance.AllPetList[id];
                    RewardType = rewardType;
                    Value = value;
                    break;

                case CommonRewardType.Pet:
                    pet = PetManager.Instance.AllPetList[id];
                    RewardType = rewardType;
                    Value = value;
                    break;

				case CommonRewardType.FashionReward:
					RewardType = rewardType;
                    // The fashion reward is built from the id. Its amount is always 1, whatever
                    // value was passed.
                    FashionRewardClass reward = new FashionRewardClass(id);
					FashionReward = reward;
					Value = 1;
					break;

                case CommonRewardType.Jewel:
                    RewardType = rewardType;
                    jewel = JewelManager.Instance.AllJewelList[id];
                    Value = value;
                    break;

                case CommonRewardType.SoulCoin:
                    RewardType = rewardType;
                    Value = value;
                    break;
				default:
					break;
			}
		}

		/// <summary>
		/// 从存储信息获取
		/// </summary>
		/// <param name="data"></param>
		public CommonRewardData(CommonRewardSaveData data)
		{
			// Throws if the stored type name is not a CommonRewardType member.
			RewardType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType);
			switch (RewardType)
			{
				case CommonRewardType.GeniusFrag:
				case CommonRewardType.Genius:
					// Unlike the id constructor, this one gets the genius through
					// GetGeniusInfoById and calls GetCopy on the result.
					Genius = GeniusManager.Instance.GetGeniusInfoById(data.ID).GetCopy();
					Value = data.Value;
					break;
				case CommonRewardType.Item:
					Item = ItemManager.Instance.AllItemDic[data.ID];
					Value = data.Value;
					break;
				case CommonRewardType.Gold:
				case CommonRewardType.Diamond:
				case CommonRewardType.Honour:
				case CommonRewardType.Melten:
				case CommonRewardType.GuildGold:
                case CommonRewardType.VipValue:
				case CommonRewardType.CourageEssence:
				case CommonRewardType.SoulCoin:
					Value = data.Value;
					break;
				case CommonRewardType.Equip:
					// The equip is rebuilt from its saved data and bound to the current hero of
					// User.Me. Value is not read from the record for equipment.
					Equip = new EquipInfo(data.equipSaveData, User.Me.CurHero);
					break;
                case CommonRewardType.PetFrag:
                case CommonRewardType.Pet:
                    // A stored ID of 0 is read as pet entry 1.
                    if (data.ID == 0)
                    {
                        pet = PetManager.Instance.AllPetList[1];
                    }
                    else
                    {
                        pet = PetManager.Instance.AllPetList[data.ID];
                    }
                    Value = data.Value;
                    break;
                case CommonRewardType.Jewel:
                    jewel = JewelManager.Instance.AllJewelList[data.ID];
                    Value = data.Value;
                    break;
			}
		}

		/// <summary>
		/// 根据基础奖励类型进行排序
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(CommonRewardData other)
		{
			// Orders by the enum's integer value only. For example, if Gold is declared before
			// Item, every Gold reward sorts ahead of every Item reward. Two rewards of the same
			// type compare as 0, so List.Sort may leave them in any order.
			return ((int)RewardType).CompareTo((int)other.RewardType);
		}   

        public CommonRewardType RewardType
        {
            get
            {
                return this.__RewardType;
            }
            set
            {
                this.__RewardType = value;
            }
        }

		public override string ToString()
		{
			// Gold, Diamond and Honour add a localized suffix to the amount. Item and Pet share
			// one amount-and-name format, while PetFrag and GeniusFrag share another. Every other
			// type returns an empty string.
			switch (RewardType)
			{
				case CommonRewardType.Gold:
					return Value + LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_47");
				case CommonRewardType.Diamond:
					return Value + LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_48");
				case CommonRewardType.Honour:
					return Value + LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_49");
				case CommonRewardType.Item:
					return LocalizationHelper.FormatString("LOCAL_TEXT_CS_333", Value.ToString(), Item.LocalName);
                case CommonRewardType.PetFrag:
                    return LocalizationHelper.FormatString("LOCAL_TEXT_CS_334", Value.ToString(), pet.LocalName);
                case CommonRewardType.Pet:
                    return LocalizationHelper.FormatString("LOCAL_TEXT_CS_333", Value.ToString(), pet.LocalName);
				case CommonRewardType.GeniusFrag:
					return LocalizationHelper.FormatString("LOCAL_TEXT_CS_334", Value.ToString(), Genius.LocalName);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// 获取用于存储数据
		/// </summary>
		/// <returns></returns>
		public CommonRewardSaveData GetSaveData()
		{
			// Types not listed below, such as GuildGold, SoulCoin, Fashion and FashionReward, keep
			// ID 0 and the empty equip data from the record's constructor. Equip also keeps ID 0.
			CommonRewardSaveData csdata = new CommonRewardSaveData();
			csdata.RewardType = RewardType.ToString();
			switch (RewardType)
			{
				case CommonRewardType.GeniusFrag:
				case CommonRewardType.Genius:
					csdata.ID = Genius.Id;
					csdata.equipSaveData = new EquipSaveData();
					break;
				case CommonRewardType.Item:
					csdata.ID = Item.ID;
					csdata.equipSaveData = new EquipSaveData();
					break;
				case CommonRewardType.Gold:
				case CommonRewardType.Diamond:
				case CommonRewardType.Honour:
				case CommonRewardType.Melten:
                case CommonRewardType.VipValue:
				case CommonRewardType.CourageEssence:
					csdata.ID = 0;
					csdata.equipSaveData = new EquipSaveData();
					break;
				case CommonRewardType.Equip:
					csdata.equipSaveData = Equip.GetSaveData();
					break;
                case CommonRewardType.PetFrag:
                case CommonRewardType.Pet:
                    csdata.ID = pet.PetID;
                    csdata.equipSaveData = new EquipSaveData();
                    break;
                case CommonRewardType.Jewel:
                    csdata.ID = jewel.Id;
                    csdata.equipSaveData = new EquipSaveData();
                    break;
			}
			// The explicit cast reads the plain int out of the ObscuredInt for storage.
			csdata.Value = (int)Value;
			return csdata;
		}

		/// <summary>
		/// 用来序列化到Json字符串里面的内容
		/// </summary>
		/// <returns></returns>
		public JsonData GetJson()
		{
			JsonData data = new JsonData();
			data["RewardType"] = this.RewardType.ToString();
			// GetSaveData is called twice here, building two records. Both read the same fields,
			// so the id and the value agree.
			data["RewardId"] = this.GetSaveData().ID;
			data["RewardValue"] = this.GetSaveData().Value;
			return data;
		}

		public CommonRewardData GetCopy()
		{
			// MemberwiseClone makes a shallow copy. Value and the RewardType backing field are
			// copied, but the copy shares the same Equip, Item, Genius, pet, jewel and fashion
			// objects.
			return (CommonRewardData)MemberwiseClone();
		}
	}
}

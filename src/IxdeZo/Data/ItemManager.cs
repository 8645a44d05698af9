/*
 * Builds an in-memory item catalogue from loaded table rows and sends item lookups, counts, grants
 * and uses to the current hero. ItemInfo turns each raw ItemData row into a typed record, parsing
 * string columns into enums and storing prices as ObscuredInt. ItemManager fills AllItemDic with
 * one ItemInfo per row in InitLocalData, and LoadChooseRewardList groups reward rows by box id
 * into ChooseRewardDic. The SingletonData attribute on LoadChooseRewardList names the
 * InitLocalData methods of this manager and five others. CommonJewelInfo is a jewel record built
 * the same way from JewelData, with a shallow copy helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    [Hotfix]
    [LuaCallCSharp]
    public class ItemInfo
    {

        /// <summary>
        /// Enum.Parse throws when the IColor, ItemFromType or ThisItemType string names no member
        /// of its enum, so one bad table row stops construction.
        /// </summary>
        public ItemInfo(ItemData data)
        {
            ID = data.ID;
            Name = data.Name;
            LocalNameTag = data.LocalNameTag;
            Description = data.Description;
            LocalDesTag = data.LocalDesTag;
            SellPrice = (int)data.SellPrice;
            ItemColor = (ItemColor)Enum.Parse(typeof(ItemColor), data.IColor);
            GoldPrice = (int)data.GoldPrice;
            DiamondPrice = (int)data.DiamondPrice;
            FromType = (ItemFromType)Enum.Parse(typeof(ItemFromType), data.ItemFromType);
            FromDungeonId = data.FromDungeonId;
            CommonDiamondPrice = (int)data.CommonDiamondPrice;
            ThisItemType = (ItemType)Enum.Parse(typeof(ItemType), data.ThisItemType);
            ItemIconName = data.ItemIconName;
            NeedRemain = data.NeedRemain;
            UsedValue = (int)data.UsedValue;
        }

        public int ID { get; private set; }
        public ItemColor ItemColor { get; private set; }
        public string Name { get; private set; }
        public virtual string Description { get; protected set; }
        public ObscuredInt SellPrice { get; private set; }
        public bool CannotSell
        {
            // Only a negative price marks an item unsellable. For example, SellPrice -1 gives
            // true, but 0 gives false.
            get { return SellPrice < 0; }
        }
        public bool NeedRemain { get; private set; }
        public ItemFromType FromType { get; private set; }
        public int FromDungeonId { get; private set; }
        public ObscuredInt CommonDiamondPrice { get; private set; }
        public ItemType ThisItemType { get; private set; }
        public string ItemIconName { get; private set; }
        public bool IsJewelBox
        {
            get
            {
                // True for exactly five box kinds. Any other ItemType, including other
                // container-like types, returns false.
                return ThisItemType == ItemType.JewelBox || ThisItemType == ItemType.JewelChooseBox || ThisItemType == ItemType.ChooseBox || ThisItemType == ItemType.RandomBox || ThisItemType == ItemType.ManyChooseBox;
            }
        }

        public string LocalNameTag;
        public string LocalDesTag;

        public string LocalName
        {
            // This is resolved from the public tag field on every read rather than cached, so a
            // change to LocalNameTag shows up at once.
            get { return LocalizationHelper.FormatString(LocalNameTag); }
        }

        public string LocalDescription
        {
            get { return LocalizationHelper.FormatString(LocalDesTag); }
        }

        public ObscuredInt GoldPrice { get; private set; }

        public ObscuredInt DiamondPrice { get; private set; }

        public ObscuredInt UsedValue { get; private set; }       //用途数值;
    }

    [Serializable]
    public class ChooseRewardItemData
    {
        public int Id;
        public string RewardType;
        public int RewardId;
        public int RewardNum;
    }

    [Hotfix]
    [LuaCallCSharp]
    public class ItemManager : Singleton<ItemManager>
    {
        #region Attribute
        /// <summary>
        /// Keyed by item ID. It stays empty until InitLocalData runs, and every lookup below
        /// indexes it directly.
        /// </summary>
        public Dictionary<int, ItemInfo> AllItemDic;

        /// <summary>
        /// Keyed by the Id column of the reward rows. Each list keeps its rewards in the order the
        /// rows appear in the table.
        /// </summary>
        public Dictionary<int, List<CommonRewardData>> ChooseRewardDic;
        #endregion


        #region Function
        public ItemManager()
        {
            AllItemDic = new Dictionary<int, ItemInfo>();
            ChooseRewardDic = new Dictionary<int, List<CommonRewardData>>();
        }

        [SingletonData("Init")]
        public override void InitLocalData()
        {
            MonoSingleton<LocalData>.Instance.ItemDataList.ForEach(itemData =>
            {
                // Dictionary.Add throws ArgumentException on a duplicate key. Two rows sharing an
                // ID, or a second call to InitLocalData, abort loading.
                AllItemDic.Add(itemData.ID, new ItemInfo(itemData));
            });
        }

        public ItemInfo GetItemInfoByID(int id)
        {
            // The indexer throws KeyNotFoundException for an unknown id instead of returning null.
            return AllItemDic[id];
        }

        public int GetItemNumById(int id)
        {
            // Uses the ItemInfo object taken from AllItemDic as the key into the hero's item
            // collection, then casts the stored count to int.
            return (int)User.Me.CurHero.ItemInfoList[AllItemDic[id]];
        }

        public void AddItemByID(int id, int num, RewardSourceType rewardsouce)
        {
            User.Me.CurHero.AddNewItem(AllItemDic[id], num, rewardsouce);
        }

        public void UseItem(ItemInfo item, int num = 1)
        {
            // IDs 17 and 18 first reset the hero's attributes or all skills, then remove the items
            // and show a message. The reset runs once whatever num is. Every other ID only removes
            // num items.
            switch (item.ID) 
            {
                case 17:
                    User.Me.CurHero.ResetUserAttri();
                    User.Me.CurHero.RemoveItem(item, num);
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_301"));
                    break;
                case 18:
                    User.Me.CurHero.ResetAllSkill();
                    User.Me.CurHero.RemoveItem(item, num);
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_301"));
                    break;
                case 26:
                    User.Me.CurHero.RemoveItem(item, num);
                    break;
                default:
                    User.Me.CurHero.RemoveItem(item, num);
                    break;
            }
            
        }


        public void UseItem(int id, int num)
        {
            UseItem(AllItemDic[id], num);
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" })]
        public void LoadChooseRewardList()
        {
            foreach (var item in MonoSingleton<LocalData>.Instance.ChooseItemRewrdList)
            {
                // Appends to an existing list or starts a new one. For example, two rows with Id 5
                // produce ChooseRewardDic[5] holding two rewards, in row order.
                if (ChooseRewardDic.ContainsKey(item.Id))
                {
                    ChooseRewardDic[item.Id].Add(RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), item.RewardType), item.RewardId, item.RewardNum));
                }
                else
                {
                    List<CommonRewardData> reward = new List<CommonRewardData>();
                    reward.Add(RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), item.RewardType), item.RewardId, item.RewardNum));
                    ChooseRewardDic.Add(item.Id, reward);
                }
            }
        }
        #endregion

    }

    [Hotfix]
    [LuaCallCSharp]
    public class CommonJewelInfo : JewelBaseInfo
    {
        /// <summary>
        /// thisFL is parsed from the same JeweEffectlType string as JewelEffectType. That string
        /// must therefore name a member of both enums, or the constructor throws.
        /// </summary>
        public CommonJewelInfo(JewelData data)
        {
            Id = data.Id;
            FinalValue = (float)data.FinalValue;
            Name = data.Name;
            LocalNameTag = data.NameTag;
            LocalDesTag = data.DesTag;
            Describe = data.Describe;
            Level = data.Level;
            JewelEffectlType = (JewelEffectType)Enum.Parse(typeof(JewelEffectType), data.JeweEffectlType);
            thisFL = (FLAttri)Enum.Parse(typeof(FLAttri), data.JeweEffectlType);
            JewelskillId = (int)data.JewelSkillId;
            Price = (int)data.Price;
            Power = (int)data.Power;
        }

        public override JewelType ThisJewelType
        {
            get { return JewelType.Common; }
        }

        public FLAttri thisFL { get; private set; }

        public CommonJewelInfo GetCopy()
        {
            // MemberwiseClone makes a shallow copy. Value fields are copied, but any
            // reference-typed members stay shared with the original.
            return this.MemberwiseClone() as CommonJewelInfo;
        }
    }
}

/*
 * Opens jewel boxes. At init the drop table is copied into JewelDropInfo entries. UseJewelBox
 * picks the box row that fits the current hero's type, level and upgrade stage. It then draws that
 * row's JewelNum rewards, each one random entry from the row's drop group, and builds each into a
 * CommonRewardData according to its reward type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
	[Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class JewelDropManager : Singleton<JewelDropManager>
    {
        public List<JewelDropInfo> DropInfoList;

        public JewelDropManager()
        {
            DropInfoList = new List<JewelDropInfo>();
        }

        [SingletonDataAttribute("Init", new string[] {
            "IxdeZo.Data.ItemManager.InitLocalData",
            "IxdeZo.Data.EquipManager.InitLocalData",
            "IxdeZo.Data.GeniusManager.InitLocalData",
            "IxdeZo.Data.JewelManager.InitLocalData",
            "IxdeZo.Data.PetManager.InitLocalData",
            "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // The list is cleared first so a second init rebuilds it instead of appending copies.
            DropInfoList.Clear();

            foreach (var data in MonoSingleton<LocalData>.Instance.JewelBoxDropData)
            {
                DropInfoList.Add(new JewelDropInfo(data));
            }
        }

        public CommonRewardData GetRandomDropInGroup(int groupId)
        {
            List<JewelDropInfo> matchList = DropInfoList.FindAll(dropData => dropData.GroupId == groupId);
            // One entry is taken from the group's matches through RandomHelper; each entry's
            // Weight comes from ChanceInGroup.
            var randomList = RandomHelper.GetRandomList(matchList, 1);
            // randomList[0] needs the group to have at least one entry.
            var randomInfo = randomList[0];
            CommonRewardData rewardData = null;
            switch (randomInfo.DropType)
            {
                case CommonRewardType.Genius:
                    // Genius and GeniusFrag rewards hold a copy of the catalogue entry made by
                    // GetCopy.
                    rewardData = new CommonRewardData(CommonRewardType.Genius, GeniusManager.Instance.GetGeniusInfoById(randomInfo.Id).GetCopy(), randomInfo.RewardNum);
                    break;

                case CommonRewardType.GeniusFrag:
                    rewardData = new CommonRewardData(CommonRewardType.GeniusFrag, GeniusManager.Instance.GetGeniusInfoById(randomInfo.Id).GetCopy(), randomInfo.RewardNum);
                    break;

                case CommonRewardType.Item:
                    rewardData = new CommonRewardData(CommonRewardType.Item, ItemManager.Instance.GetItemInfoByID(randomInfo.Id), randomInfo.RewardNum);
                    break;

                case CommonRewardType.Gold:
                    int lvl = (int)User.Me.CurHero.CurLevel;
                    // Gold ignores the entry's id and RewardNum and scales with hero level as
                    // 5·lvl² + 700·lvl + 1500. Example: level 10 gives 500 + 7000 + 1500 = 9000.
                    int cost = 5 * lvl * lvl + 700 * lvl + 1500;
                    rewardData = new CommonRewardData(CommonRewardType.Gold, cost);
                    break;

                case CommonRewardType.Diamond:
                    // Range with int arguments excludes the upper bound, so this gives 5 to 10
                    // diamonds; the entry's RewardNum is not used.
                    rewardData = new CommonRewardData(CommonRewardType.Diamond, UnityEngine.Random.Range(5, 11));

                    break;
                case CommonRewardType.PetFrag:
                    rewardData = RewardHelper.GetCommonReward(CommonRewardType.PetFrag, randomInfo.Id, randomInfo.RewardNum);
                    break;
                case CommonRewardType.Pet:
                    rewardData = RewardHelper.GetCommonReward(CommonRewardType.Pet, randomInfo.Id, randomInfo.RewardNum);
                    break;
                case CommonRewardType.Jewel:
                    rewardData = RewardHelper.GetCommonReward(CommonRewardType.Jewel, randomInfo.Id, randomInfo.RewardNum);
                    break;
                default:
                    // Types without their own case go through RewardHelper in the same way as
                    // PetFrag, Pet and Jewel.
                    rewardData = RewardHelper.GetCommonReward(randomInfo.DropType, randomInfo.Id, randomInfo.RewardNum);
                    break;
            }
            return rewardData;
        }

        public List<CommonRewardData> UseJewelBox(int id)
        {
            List<CommonRewardData> rewardDatas = new List<CommonRewardData>();
            // Id 26 opens an offensive box; every other id opens a defensive one.
            JewelType jewelType = id == 26 ? JewelType.Offensive : JewelType.Defensive;
            JewelBoxData data = GetCurrentJewelBoxId(jewelType);
            // There is one draw per JewelNum, so a row with JewelNum 3 returns three rewards,
            // which may repeat.
            for (int i = 0; i < data.JewelNum; i++)
            {
                rewardDatas.Add(GetRandomDropInGroup(data.JewelGroupId));
            }
            return rewardDatas;
        }

        /// <summary>
        /// Finds the box row for the current upgrade stage, hero type and box type, at the row
        /// HeroLevel chosen below, falling back to lower stages when no level fits.
        /// </summary>
        private JewelBoxData GetCurrentJewelBoxId(JewelType type)
        {
            int upgradeLevel = (int)Data.UpgradeManager.Instance.UpgradeLevel;
            string heroType = User.Me.CurHero.HeroType.ToString();
            int currentLevel = (int)User.Me.CurHero.CurLevel;

            var boxDatas = MonoSingleton<LocalData>.Instance.JewelBoxDataList.FindAll(t => t.UpgradeLevel == upgradeLevel && t.HeroType == heroType && t.BoxType == type.ToString());
            bool getequalLevelData = false;
            // 当前英雄等级满足的最高等级， 遍历当前升级阶段的列表
            foreach (var data in boxDatas)
            {
                // Each row whose HeroLevel the hero has reached overwrites currentLevel, so the
                // last such row in table order wins. Example: rows at 1, 10 and 20 with the hero
                // at level 15 leave currentLevel 10.
                if ((int)User.Me.CurHero.CurLevel >= data.HeroLevel)
                {
                    currentLevel = data.HeroLevel;
                    getequalLevelData = true;
                }
            }
            // 没匹配到满足的英雄等级，取更低升级阶段的最后一条，否则取第一条
            if (!getequalLevelData)
            {
                // When no row fits: above stage 0, the last row of any lower stage is used with
                // that row's own stage and level; at stage 0, the first row for this hero and box
                // type is returned whatever its level.
                if (upgradeLevel > 0)
                {
                    JewelBoxData data = MonoSingleton<LocalData>.Instance.JewelBoxDataList.FindLast(t => t.UpgradeLevel < upgradeLevel && t.HeroType == heroType && t.BoxType == type.ToString());
                    upgradeLevel = data.UpgradeLevel;
                    currentLevel = data.HeroLevel;
                }
                else
                {
                    return MonoSingleton<LocalData>.Instance.JewelBoxDataList.Find(t => t.HeroType == heroType && t.BoxType == type.ToString());
                }
            }
            // The row is looked up again by the chosen level and stage, which lets the fallback
            // move to another stage's row.
            var jewelBoxData = MonoSingleton<LocalData>.Instance.JewelBoxDataList.Find(t => t.HeroLevel == currentLevel && t.HeroType == heroType && t.UpgradeLevel == upgradeLevel && t.BoxType == type.ToString());
            return jewelBoxData;
        }
    }
}

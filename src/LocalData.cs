/*
 * Declares an in-memory store of many typed data lists. Every field is a public List<T> that its
 * initializer creates empty. The class has no logic, so nothing here fills, sorts, checks or
 * indexes these lists. Code elsewhere must fill each list before it is read, and until then a
 * reader sees Count 0 rather than null. The fields are public and mutable, so any caller can add
 * to, clear or replace a list, and a replaced list is what every later read of that field returns.
 * Several groups of fields share one element type, so the compiler cannot catch a list being
 * filled or read as the wrong table.
 */
using UnityEngine;
using System.Collections.Generic;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;

/// <summary>
/// The base class is closed over LocalData itself, and this class adds only fields and an empty
/// constructor.
/// </summary>
public class LocalData : MonoSingleton<LocalData>
{
    //武器随机属性数据list
    public List<GeniusData> GeniusDataList = new List<GeniusData>();
    public List<GeniusPowerData> GeniusPowerList = new List<GeniusPowerData>();

    /// <summary>
    /// These four lists all hold RandomObject, and only the field names tell the Physical and Magic
    /// sets, or the First and SR sets, apart, so writing rows into the wrong one still compiles.
    /// </summary>
    public List<RandomObject> PhysicalFirstList = new List<RandomObject>();
    public List<RandomObject> MagicFirstList = new List<RandomObject>();

    public List<RandomObject> PhysicalSR = new List<RandomObject>();
    public List<RandomObject> MagicSR = new List<RandomObject>();

    /// <summary>
    /// The equip, refine and color groups each have one field for each of Warrior, Knight, Archer
    /// and Mage, with one element type inside each group. No lookup by HeroType exists here, so
    /// code that picks a list by hero class must map the class to the matching field itself.
    /// </summary>
    public List<EquipData> WarriorEquipDataList = new List<EquipData>();
    public List<EquipData> KnightEquipDataList = new List<EquipData>();
    public List<EquipData> ArcherEquipDataList = new List<EquipData>();
    public List<EquipData> MageEquipDataList = new List<EquipData>();

    /// <summary>
    /// This group uses the same four-class split as the equip lists. Adding another class means
    /// adding a field to each of these groups.
    /// </summary>
    public List<RefineAttriData> WarriorRefineData = new List<RefineAttriData>();
    public List<RefineAttriData> KnightRefineData = new List<RefineAttriData>();
    public List<RefineAttriData> ArcherRefineData = new List<RefineAttriData>();
    public List<RefineAttriData> MageRefineData = new List<RefineAttriData>();

    public List<ColorAttriData> WarriorColorData = new List<ColorAttriData>();
    public List<ColorAttriData> KnightColorData = new List<ColorAttriData>();
    public List<ColorAttriData> ArcherColorData = new List<ColorAttriData>();
    public List<ColorAttriData> MageColorData = new List<ColorAttriData>();

    /// <summary>
    /// A List keeps insertion order and allows duplicates, so a reader that indexes these lists by
    /// position or takes the first match depends on the order and uniqueness of whatever filled
    /// them.
    /// </summary>
    public List<EquipDisplayLevel> EquipDisplayData = new List<EquipDisplayLevel>();

    public List<HeroData> HeroDataList = new List<HeroData>();
    public List<SkillData> SkillDataList = new List<SkillData>();
    public List<LevelUpHonourData> SkillLevelUpList = new List<LevelUpHonourData>();
    /// <summary>
    /// Types from the FensaVel namespaces are written in full because only the IxdeZo namespaces
    /// are imported in this file.
    /// </summary>
    public List<FensaVel.UI.UIWindowData> UIWindowDataList = new List<FensaVel.UI.UIWindowData>();
    public List<AttriConvertData> AttriCovertDataList = new List<AttriConvertData>();
    public List<ArtifactData> ArtifactDataList = new List<ArtifactData>();
    public List<RefineGoldCostData> RefineGoldCostDataList = new List<RefineGoldCostData>();
    public List<RefineRankUpCostData> RefineRankUpCostDataList = new List<RefineRankUpCostData>();
    public List<ItemData> ItemDataList = new List<ItemData>();
    public List<ChooseRewardItemData> ChooseItemRewrdList = new List<ChooseRewardItemData>();
    public List<ColorRelateData> ColorRelateDataList = new List<ColorRelateData>();
    public List<AttriPointData> AttriPointDataList = new List<AttriPointData>();
    public List<MakeEquipData> MakeEquipDataList = new List<MakeEquipData>();
    public List<MonsterData> MonsterDataList = new List<MonsterData>();
    public List<MonsterSkillData> MonsterSkillDataList = new List<MonsterSkillData>();
    public List<StageData> StageDataList = new List<StageData>();
    public List<MonsterAttriData> MonsterAttriList = new List<MonsterAttriData>();
    public List<HeroLevelUpData> LevelUpDataList = new List<HeroLevelUpData>();
    public List<GeniusUpgradeData> GeniusUpgradeDataList = new List<GeniusUpgradeData>();
    public List<EnlargeBagData> EnlargeBagDataList = new List<EnlargeBagData>();
    public List<DungeonData> DungeonDataList = new List<DungeonData>();
    public List<RandomNameData> RandomNameDataList = new List<RandomNameData>();
    public List<ForbiddenNameData> ForbiddenNameDataList = new List<ForbiddenNameData>();
    public List<HeroAttriRecomData> HeroAttriRecomDataList = new List<HeroAttriRecomData>();
    /// <summary>
    /// This field has the same name as its element type. Inside LocalData, a bare DailyCommonData
    /// in an expression binds to this field, while in the generic type argument the same name still
    /// resolves to the type. The same holds for CompensateData and HappySevenData below.
    /// </summary>
    public List<DailyCommonData> DailyCommonData = new List<DailyCommonData>();
    public List<FensaVel.Guider.ModuleUnlockData> ModuleUnlockDataList = new List<FensaVel.Guider.ModuleUnlockData>();
    public List<FensaVel.Guider.SoftGuiderData> SoftGuiderDataList = new List<FensaVel.Guider.SoftGuiderData>();
    public List<FensaVel.Guider.EventTriggerGuiderData> EventTriggerGuiderDataList = new List<FensaVel.Guider.EventTriggerGuiderData>();
    public List<RankPrizeData> RankPrizeDataList = new List<RankPrizeData>();
    /// <summary>
    /// Guild boss data is spread over several lists of different types for rank rewards, bosses,
    /// total damage rewards, attendance rewards and encouragement costs. Nothing here links entries
    /// between them, so the code that reads them must do any matching across lists.
    /// </summary>
    public List<GuildBossRankRewardData> GuildBossRankPrizeDataList = new List<GuildBossRankRewardData>();
    public List<GuildBossData> GuildBossDataList = new List<GuildBossData>();
    public List<GuildBossTotalDamageRewardData> GuildBossTotalDamageRewardDataList = new List<GuildBossTotalDamageRewardData>();
    public List<GuildBossAttendRewardData> GuildBossAttendRewardDataList = new List<GuildBossAttendRewardData>();
    /// <summary>
    /// The field name says GuildBoss, but the element type is the general EncourageCostData. The
    /// world boss cost list below uses its own WorldBossEncourageCostData type, so the two cost
    /// lists are not interchangeable.
    /// </summary>
    public List<EncourageCostData> GuildBossEncourageCostDataList = new List<EncourageCostData>();
    public List<WorldBossData> WorldBossDataList = new List<WorldBossData>();
    public List<WorldBossAttendRewardData> WorldBossAttendRewardDataList = new List<WorldBossAttendRewardData>();
    public List<WorldBossEncourageCostData> WorldBossEncourageCostDataList = new List<WorldBossEncourageCostData>();
    public List<WorldBossRankRewardData> WorldBossRankRewardDataList = new List<WorldBossRankRewardData>();
    public List<WorldBossGuildRankRewardData> WorldBossGuildRankRewardDataList = new List<WorldBossGuildRankRewardData>();
    public List<GuildBattleEncourageData> GuildBattleEncourageDataList = new List<GuildBattleEncourageData>();
    public List<GuildBattleStoreData> GuildBattleStoreDataList = new List<GuildBattleStoreData>();
    public List<GuildBattleAttendRewardData> GuildBattleAttendRewardDataList = new List<GuildBattleAttendRewardData>();
    public List<GuildBattleResultRewardData> GuildBattleResultRewardDataList = new List<GuildBattleResultRewardData>();
    public List<GuildBattleScoreRewardData> GuildBattleScoreRewardDataList = new List<GuildBattleScoreRewardData>();
    public List<GuildBattleRankRewardData> GuildBattleRankRewardDataList = new List<GuildBattleRankRewardData>();
    public List<EmotionBaseInfo> EmotionInfoList = new List<EmotionBaseInfo>();
    public List<AllRandomData> AllRandomDataList = new List<AllRandomData>();
    public List<StoreItemData> AllStoreRandomDataList = new List<StoreItemData>();
    public List<DisCountRandomClass> StoreDiscountDataList = new List<DisCountRandomClass>();
    public List<GeniusRandomClass> GeniusRandomList = new List<GeniusRandomClass>();
    public List<ItemRandomClass> ItemRandomList = new List<ItemRandomClass>();
    public List<SilverDiamondRewardData> SilverDiamondRewardList = new List<SilverDiamondRewardData>();
    public List<SignUpPrizeData> SignUpPrizeDataList = new List<SignUpPrizeData>();
    public List<TotalSignUpPrizeData> TotalSignUpPrizeDataList = new List<TotalSignUpPrizeData>();
    public List<FensaVel.Guider.StepData> StepDataList = new List<FensaVel.Guider.StepData>();
    public List<FensaVel.Guider.FirstOpenGuiderData> FOGuiderDataList = new List<FensaVel.Guider.FirstOpenGuiderData>();
    public List<StageChestData> StageChestDataList = new List<StageChestData>();
    public List<DailyTaskData> DailyTaskDataList = new List<DailyTaskData>();
    public List<ChestTaskData> ChestTaskDataList = new List<ChestTaskData>();
    public List<AchievementTaskData> AchievementTaskDataList = new List<AchievementTaskData>();
    public List<UpgradeTaskData> UpgradeTaskDataList = new List<UpgradeTaskData>();
    public List<UpgradeRewardLabelData> UpgradeReawrdLabelDataList = new List<UpgradeRewardLabelData>();
    public List<UpgradeHeroTypeRewardData> UpgradeHeroTypeDataList = new List<UpgradeHeroTypeRewardData>();
    public List<RebornExchangeRate> RebornExchangeRateData = new List<RebornExchangeRate>();
    public List<UpgradeMaxLevel> UpgradeMaxLevelList = new List<UpgradeMaxLevel>();
    public List<SevenDayActivity> SevenDayDiamondActivityList = new List<SevenDayActivity>();
    /// <summary>
    /// Six lists share RankRewardData and differ only by field name, so reading PowerRankRewardList
    /// where PvpDamageRewardList was meant compiles and returns the wrong rows.
    /// </summary>
    public List<RankRewardData> PowerRankRewardList = new List<RankRewardData>();
    public List<RankRewardData> PvpDamageRewardList = new List<RankRewardData>();
    public List<RankRewardData> AllPurchaseRewardList = new List<RankRewardData>();
    public List<RankRewardData> OnePurchaseRewardList = new List<RankRewardData>();
    public List<RankRewardData> OneCostRewardList = new List<RankRewardData>();
    public List<RankRewardData> AllCostRewardList = new List<RankRewardData>();
    public List<PurchaseData> PurchaseDiamondList = new List<PurchaseData>();
    /// <summary>
    /// This is another field named like its element type, and its name binds the same way as
    /// DailyCommonData above.
    /// </summary>
    public List<CompensateData> CompensateData = new List<CompensateData>();
    public List<TeamStageData> TeamStageDataList = new List<TeamStageData>();
    public List<SecretStageData> SecretStageDataList = new List<SecretStageData>();
    public List<SecretDropData> SecretDropDataList = new List<SecretDropData>();
    public List<SecretStageDropData> SecretStageDropDataList = new List<SecretStageDropData>();
    /// <summary>
    /// Four PetUpData lists, for level, star, skill and attribute refine, share one row type. Which
    /// of these a row belongs to is known only from the list that holds it.
    /// </summary>
    public List<PetUpData> PetLevelUpList = new List<PetUpData>();
    public List<PetUpData> PetStarUpList = new List<PetUpData>();
    public List<PetUpData> PetSkillUpList = new List<PetUpData>();
    public List<PetUpData> PetAttriRefineList = new List<PetUpData>();
    public List<PetAssistAttriData> PetAttriDataList = new List<PetAssistAttriData>();
    public List<PetSkillData> PetSkillDataList = new List<PetSkillData>();
    /// <summary>
    /// AllPetData, like AllJewelData below, breaks the ...List naming that most fields use, so
    /// search by type as well as by name to find where a table is kept.
    /// </summary>
    public List<PetData> AllPetData = new List<PetData>();
    public List<PetRankUpData> PetRankUpList = new List<PetRankUpData>();
    public List<PetDrawingRewardPoolData> PetDrawingDataList = new List<PetDrawingRewardPoolData>();
    public List<PetRandomEventData> PetRandomEventDataList = new List<PetRandomEventData>();
    public List<PetDrawingItemData> PetDrawingItemDataList = new List<PetDrawingItemData>();
    public List<PetStoreData> PetStoreDataList = new List<PetStoreData>();
    public List<RefineNumData> RefineNumDataList = new List<RefineNumData>();
    public List<PetSkillPowerData> PetSkillPowerDataList = new List<PetSkillPowerData>();
    public List<PetAttriPowerData> PetPowerAttriList = new List<PetAttriPowerData>();
    public List<GuildTechSetting> GuildTechSettingList = new List<GuildTechSetting>();
    public List<GuildCommonSetting> GuildCommonSettingList = new List<GuildCommonSetting>();
    public List<GuildTaskData> GuildTaskDataList = new List<GuildTaskData>();
    public List<GuildStoreData> GuildStoreDataList = new List<GuildStoreData>();
    /// <summary>
    /// WorldStoreDataList reuses the GuildStoreData element type, so the guild and world store
    /// lists have the same shape and differ only by which field a loader writes.
    /// </summary>
    public List<GuildStoreData> WorldStoreDataList = new List<GuildStoreData>();
    public List<JewelData> AllJewelData = new List<JewelData>();
    public List<JewelSkillData> AllJewelSkill = new List<JewelSkillData>();
    public List<JewelDropData> JewelBoxDropData = new List<JewelDropData>();
    public List<JewelBoxData> JewelBoxDataList = new List<JewelBoxData>();
    public List<PrivilegeData> PrivilegeDataList = new List<PrivilegeData>();
    public List<VIPDescribeLabel> VIPLabels = new List<VIPDescribeLabel>();
    public List<VIPRewardData> VIPRewardList = new List<VIPRewardData>();
    public List<RefreshTimesPriceData> RefreshTimesPriceList = new List<RefreshTimesPriceData>();
    public List<FashionData> FashionDataList = new List<FashionData>();
    public List<OfflineRewarData> OffLineRewardData = new List<OfflineRewarData>();
    /// <summary>
    /// This field also shares its name with its element type, as DailyCommonData does.
    /// </summary>
    public List<HappySevenData> HappySevenData = new List<HappySevenData>();
    public List<StageChestEquipData> StageChestEquipDataList = new List<StageChestEquipData>();
    public List<PetRankRewardData> PetRankList = new List<PetRankRewardData>();
    public List<PetActivityRewardData> PetRewardList = new List<PetActivityRewardData>();
    /// <summary>
    /// Five lists use PetActivityRewardData: PetRewardList, SuperRewardList and the three Wish
    /// lists below. They are told apart only by field name.
    /// </summary>
    public List<PetActivityRewardData> SuperRewardList = new List<PetActivityRewardData>();
    public List<TotemData> TotemDataList = new List<TotemData>();
    public List<TotemAttriGrowth> TotemAttriGrowthList = new List<TotemAttriGrowth>();
    public List<AdventureMapData> AdventureMapDataList = new List<AdventureMapData>();
    /// <summary>
    /// Win and lose adventure rewards share AdvRewardData, so swapping the two fields would compile
    /// unnoticed.
    /// </summary>
    public List<AdvRewardData> AdvWinRewardDataList = new List<AdvRewardData>();
    public List<AdvRewardData> AdvLoseRewardDataList = new List<AdvRewardData>();
    public List<AdvQuestionData> AdvQuestionDataList = new List<AdvQuestionData>();
    public List<TotemLevelUpCostData> TotemLevelUpDataList = new List<TotemLevelUpCostData>();
    public List<TotemRankUpCostData> TotemRankUpDataList = new List<TotemRankUpCostData>();
    public List<PetActivityRewardData> WishPetFragList = new List<PetActivityRewardData>();
    public List<PetActivityRewardData> WishGeniusFragList = new List<PetActivityRewardData>();
    public List<PetActivityRewardData> WishTotemList = new List<PetActivityRewardData>();
    public List<WeeklyActivityData> WeeklyTaskData = new List<WeeklyActivityData>();
    public List<FBInviteData> InvitedRewardList = new List<FBInviteData>();

    /// <summary>
    /// Seventeen LocalizationData lists follow, one for each text source named in its trailing
    /// comment. They all share one type, so a text lookup must go to the right field.
    /// </summary>
    public List<LocalizationData> LocalizationTaskData = new List<LocalizationData>();//本地代表任务配置表
    public List<LocalizationData> LocalizationItemData = new List<LocalizationData>();//本地物品配置表
    public List<LocalizationData> LocalizationAdvData = new List<LocalizationData>();//本地冒险任务
    public List<LocalizationData> LocalizationEquipData = new List<LocalizationData>();//本地装备
    public List<LocalizationData> LocalizationJewelData = new List<LocalizationData>();//本地宝石
    public List<LocalizationData> LocalizationPetData = new List<LocalizationData>();//本地宠物
    public List<LocalizationData> LocalizationMapNameData = new List<LocalizationData>();//本地地图名称
    public List<LocalizationData> LocalizationSkillData = new List<LocalizationData>();//本地技能
    public List<LocalizationData> LocalizationGeniusData = new List<LocalizationData>();//本地武器
    public List<LocalizationData> LocalizationArtiFashionData = new List<LocalizationData>();//本地神器跟时装
    public List<LocalizationData> LocalizationActivityRankData = new List<LocalizationData>();//本地节日活动跟排行
    public List<LocalizationData> LocalizationCSData = new List<LocalizationData>();//本地CS文案表-核心玩法
    /// <summary>
    /// The CS text is split into four lists by suffix (none, _JG, _Old, _Hypnus) and the prefab
    /// text into two, so code that needs every CS entry has to read all four.
    /// </summary>
    public List<LocalizationData> LocalizationCSData_JG = new List<LocalizationData>();//本地CS文案表-精英公会
    public List<LocalizationData> LocalizationCSData_Old = new List<LocalizationData>();//本地CS文案表-环使
    public List<LocalizationData> LocalizationCSData_Hypnus = new List<LocalizationData>();//本地CS文案表-睡王朝
    public List<LocalizationData> LocalizationPrefabData = new List<LocalizationData>();//本地prefab文本库
    public List<LocalizationData> LocalizationPrefabData_Hypnus = new List<LocalizationData>();//本地prefab文本库-睡王朝

    /// <summary>
    /// The body is empty because each list is already built by its field initializer. C# runs those
    /// initializers before the base constructor and before this body, so no list is null even while
    /// the base constructor runs.
    /// </summary>
    public LocalData()
    { }
}

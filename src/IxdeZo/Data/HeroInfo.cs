/*
 * Keeps the player hero's saved state and derives its combat stats from it. The state covers
 * level, experience, currencies, attribute points, equipment, fashion, skills, genius, refine,
 * artifacts, items and dungeon progress. Methods that change state usually update the in-memory
 * collections first, then call MessageManager.CastEvent with a "Data" or "TotalPower" tag, then
 * write the affected slice through LocalSaveDataManager or PlayerPrefs. The parameterless Save
 * methods also push that slice to ServerDataManager. InitClassData has to run first, because it
 * seeds the slot dictionaries that later indexers read. UpdateUniversalData and
 * UpdateFinalAttribute sum every stat source into finalAttribute, and the combat getters scale
 * that by worn fashion bonuses.
 */
using IxdeZo.DataInterface;
using IxdeZo.AntiCheat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
	/// <summary>
	/// XLua's Hotfix attribute lets Lua patches replace member bodies, and LuaCallCSharp exposes
	/// the class to Lua calls. Many members are virtual, so a subclass can read stats, skills, pets
	/// or jewels from other sources.
	/// </summary>
	[Hotfix]
	[LuaCallCSharp]
    public class HeroInfo : IRoleData
    {
        public virtual int UpgradeLevel { get { return (int)Singleton<UpgradeManager>.Instance.UpgradeLevel; } }

        /// <summary>
        /// Returns TotemManager's own list rather than a copy of it. UpdateUniversalData walks this
        /// list to add each totem's bonus.
        /// </summary>
        public virtual List<TotemInfo> MyTotemInfo { get { return Singleton<TotemManager>.Instance.MyTotemList; } }

        public List<SkillInfo> SkillList = new List<SkillInfo>();
        /// <summary>
        /// Maps a skill slot number to the skill in that slot. InitClassData seeds slots 1 to 3
        /// with null, which matches UnlockedSkillSlotNum. EquipSkill and LoadSkillData index the
        /// slot directly, so any slot number outside 1 to 3 throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, SkillInfo> SkillSlotInfo = new Dictionary<int, SkillInfo>();
        public List<GeniusInfo> GeniusList = new List<GeniusInfo>();
        public List<ArtifactInfo> ArtifactList = new List<ArtifactInfo>();
        /// <summary>
        /// Maps a genius slot number to the equipped genius. InitClassData seeds slots 1 to 6 with
        /// null, and EquipGenius and UnEquipGenius index the slot directly. A slot holding null is
        /// empty, and SaveGeniusData writes only the slots that are filled.
        /// </summary>
        public Dictionary<int, GeniusInfo> GeniusSlotInfo = new Dictionary<int, GeniusInfo>();

        //装备信息
        public List<EquipInfo> BagEquipList = new List<EquipInfo>();
        /// <summary>
        /// Each of the eight EquipPos values is seeded with null in InitClassData, and null means
        /// nothing is worn there. WearEquip and QuickRefine index this dictionary by position, so
        /// every position must keep a key.
        /// </summary>
        public Dictionary<EquipPos, EquipInfo> EquipedList = new Dictionary<EquipPos, EquipInfo>();

        //时装列表
        public List<FashionInfo> BagFashionList = new List<FashionInfo>();
        /// <summary>
        /// Holds one entry per FashionPos, seeded with null. GetFashionBonus sums the bonuses of
        /// the non-null entries only.
        /// </summary>
        public Dictionary<FashionPos, FashionInfo> BodyFashionList = new Dictionary<FashionPos, FashionInfo>();

        /// <summary>
        /// Holds refine progress for each equipment position. It is kept whether or not anything is
        /// worn there, and RebornHero resets it rather than removing it. QuickRefine and
        /// HaveAnyNormalRefine skip any position whose EquipedList entry is null.
        /// </summary>
        public Dictionary<EquipPos, RefineInfo> PosRefineData = new Dictionary<EquipPos, RefineInfo>();
        /// <summary>
        /// Holds the count of every known item, keyed by the ItemInfo instances from
        /// ItemManager.AllItemDic. Lookups need those exact instances, which is why the load code
        /// resolves ids through AllItemDic. ObscuredInt counts stay masked in memory and convert to
        /// and from int implicitly.
        /// </summary>
        public Dictionary<ItemInfo, ObscuredInt> ItemInfoList = new Dictionary<ItemInfo, ObscuredInt>();
        public Dictionary<ObscuredInt, ObscuredInt> GeniusFragList = new Dictionary<ObscuredInt, ObscuredInt>();
        /// <summary>
        /// Holds three forge slots, keyed 1 to 3 and seeded with null. MakeEquipMeltCost below
        /// keeps the matching cost per slot, and the save methods write those three costs as a
        /// single comma-separated string.
        /// </summary>
        public Dictionary<int, EquipInfo> MakeEquipList = new Dictionary<int, EquipInfo>();
        public Dictionary<ObscuredInt, ObscuredInt> MakeEquipMeltCost = new Dictionary<ObscuredInt, ObscuredInt>();
        /// <summary>
        /// Maps each dungeon id to its pass stage id. InitClassData seeds every dungeon with 1, and
        /// RebornHero resets them all to 1 again.
        /// </summary>
        public Dictionary<int, int> DungeonPassList = new Dictionary<int, int>();
        public List<ChestGenuisInfo> ChestGeniusList = new List<ChestGenuisInfo>();

        public ObscuredInt CurLevel { get; protected set; }
        public ObscuredFloat CurExp { get; private set; }
        /// <summary>
        /// True only when the level has reached CommonData.MaxLevel and the experience is at least
        /// one below that level's requirement. AddExp clamps experience to exactly requirement − 1
        /// at the cap, so a capped hero reads true here. Example: with MaxLevel 100, a requirement
        /// of 5000 and CurExp 4999, the result is true.
        /// </summary>
        public bool ReachCurMaxLevel { get { return (int)CurLevel >= Singleton<CommonData>.Instance.MaxLevel && ((float)CurExp) >= Singleton<CommonData>.Instance.LevelUpDic[(int)CurLevel] - 1; } }
        /// <summary>
        /// Looks up LevelUpDic by the current level. A level with no entry in LevelUpDic throws.
        /// </summary>
        public ObscuredFloat LvlUpNeedExp { get { return Singleton<CommonData>.Instance.LevelUpDic[(int)CurLevel]; } }
        public ObscuredInt BagCapacity { get; private set; }
        /// <summary>
        /// Uses the same test as the early return in AddNewEquipToBag. Once the bag holds
        /// BagCapacity equipment, further additions are dropped.
        /// </summary>
        public bool IsBagFull { get { return BagEquipList.Count >= (int)BagCapacity; } }

        protected ObscuredInt curMaxStage;
        /// <summary>
        /// Assigning through this property fires a "SetCurMaxStage" event. RebornHero,
        /// InitCommonData and the load methods write curMaxStage directly, so they change the stage
        /// without firing that event.
        /// </summary>
        public virtual ObscuredInt CurMaxStage
        {
            get { return curMaxStage; }
            set
            {
                curMaxStage = value;
                Singleton<MessageManager>.Instance.CastEvent("Data", null, curMaxStage, "SetCurMaxStage");
            }
        }

        public int UnlockedSkillSlotNum { get { return 3; } }
        /// <summary>
        /// Starts at 1 slot. It adds 1 when the statistics MaxStage reaches 63 and another 1 at
        /// 123, then adds the reborn level capped at 3. Example: MaxStage 130 with reborn level 5
        /// gives 1 + 1 + 1 + 3 = 6, the number of slots seeded in GeniusSlotInfo. MaxStage 40 with
        /// reborn level 1 gives 2.
        /// </summary>
        public int UnlockedGeniusNum
        {
            get
            {
                int Num = 1;
                if ((int)Singleton<GameStatisticsData>.Instance.MaxStage >= 63)
                {
                    Num += 1;
                }
                if ((int)Singleton<GameStatisticsData>.Instance.MaxStage >= 123)
                {
                    Num += 1;
                }
                Num += ((int)Singleton<UpgradeManager>.Instance.ReBornLevel >= 3) ? 3 : (int)Singleton<UpgradeManager>.Instance.ReBornLevel;
                return Num;
            }
        }

        string userHeroName;
        public string UserHeroName { get { return userHeroName; } set { userHeroName = value; } }

        public virtual int FrameID { get { return UpgradeLevel; } }


        public FLAttribute UnSavedAttribute { get { return unSavedAttri; } set { unSavedAttri = value; } }

        /// <summary>
        /// Holds attribute points the player has allocated but not yet confirmed. AddAttri and
        /// MinusAttri move points between leftAttribute and here, and ConfirmUnsavedAttri folds
        /// them into userBaseFLAttribute.
        /// </summary>
        FLAttribute unSavedAttri;
        protected SLAttribute finalAttribute;
        protected FLAttribute finalFLAttribute;

        public SLAttribute FinalAttribute { get { return finalAttribute; } }
        public virtual FLAttribute FinalFLAttribute { get { return finalFLAttribute; } }

        /// <summary>
        /// Holds the pool of unspent attribute points. AddExp grants 5 per level, reborn grants 100
        /// per reborn level, and ResetUserAttri recomputes it from both. The save methods store
        /// leftAttribute + unSavedAttriNum, so pending allocations come back as unspent after a
        /// reload.
        /// </summary>
        ObscuredInt leftAttribute;
        public ObscuredInt LeftAttribute { get { return leftAttribute; } set { leftAttribute = value; } }
        /// <summary>
        /// Holds the total number of points currently held in unSavedAttri. It always moves in step
        /// with leftAttribute, so the sum of the two stays constant while the player allocates.
        /// </summary>
        ObscuredInt unSavedAttriNum;
        public ObscuredInt UnSavedAttriNum { get { return unSavedAttriNum; } }

        ObscuredFloat gold;
        /// <summary>
        /// Captures the old value before assigning, so the "Gold" event carries both the old and
        /// new amount. Each assignment then runs SaveCommonData, which writes the whole common
        /// block locally and to the server.
        /// </summary>
        public ObscuredFloat Gold
        {
            get { return gold; }
            set
            {
                float tempGoldPre = (float)gold;
                gold = value;
                Singleton<MessageManager>.Instance.CastEvent("Data", tempGoldPre, value, "Gold");
                SaveCommonData();
            }
        }

        ObscuredInt meltValue;
        /// <summary>
        /// Uses the same capture, notify and save sequence as Gold, with the event tag "Melt".
        /// </summary>
        public ObscuredInt MeltValue
        {
            get { return meltValue; }
            set
            {
                int tempMeltValuePre = (int)meltValue;
                meltValue = value;
                Singleton<MessageManager>.Instance.CastEvent("Data", tempMeltValuePre, value, "Melt");
                SaveCommonData();
            }
        }

        ObscuredInt currentHonour;
        /// <summary>
        /// CurrentHonour and TotalHonour are separate fields with separate events. Setting one
        /// leaves the other unchanged, so a caller granting honour sets both.
        /// </summary>
        public ObscuredInt CurrentHonour
        {
            get { return currentHonour; }
            set
            {
                int tempHonourPre = (int)currentHonour;
                currentHonour = value;
                Singleton<MessageManager>.Instance.CastEvent("Data", tempHonourPre, value, "CurrentHonourChange");
                SaveCommonData();
            }
        }

        ObscuredInt totalHonour;
        public ObscuredInt TotalHonour
        {
            get { return totalHonour; }
            set
            {
                int tempHonourPre = (int)totalHonour;
                totalHonour = value;
                Singleton<MessageManager>.Instance.CastEvent("Data", tempHonourPre, value, "TotalHonourChange");
                SaveCommonData();
            }
        }

        ObscuredInt diamond;
        /// <summary>
        /// Two "AntiCheat" events are fired before the new value is stored: a check, then a cache
        /// of the incoming value wrapped in an MMUIHelper.Hash. The difference is computed as old −
        /// new. A positive difference is recorded as spending: CostDiamond, an activity
        /// "USE_DIAMOND" event and a "DiamondUse" event. Anything else goes to AddDiamond.
        /// </summary>
        public ObscuredInt Diamond
        {
            get { return diamond; }
            set
            {
                int tempDiamondPre = (int)diamond;
                Singleton<MessageManager>.Instance.CastEvent("AntiCheat", "CheckDiamond");
                Singleton<MessageManager>.Instance.CastEvent("AntiCheat", "CacheDiamond", MMUIHelper.Hash("Value", value));
                diamond = value;
                // Example: going from 100 to 70 gives difference 30, so CostDiamond(30) runs and
                // "DiamondUse" carries 30. Going from 70 to 100 gives −30, so AddDiamond(30) runs.
                // An unchanged value calls AddDiamond(0).
                int difference = tempDiamondPre - (int)value;
                if (difference > 0)
                {
                    Singleton<GameCountManager>.Instance.CostDiamond(difference);
                    Singleton<MessageManager>.Instance.CastEvent("activityValueChange", "USE_DIAMOND", MMUIHelper.Hash("newConsumeValue", (float)difference));
                }
                else
                {
                    Singleton<GameCountManager>.Instance.AddDiamond(-difference);
                }

                if (difference > 0)
                {
                    Singleton<MessageManager>.Instance.CastEvent("Data", 0, difference, "DiamondUse");
                }
                Singleton<MessageManager>.Instance.CastEvent("Data", tempDiamondPre, value, "Diamond");
                SaveCommonData();
            }
        }

        ObscuredInt friendCoin;
        public ObscuredInt FriendCoin
        {
            get { return friendCoin; }
            set
            {
                int tempFriendPre = (int)friendCoin;
                friendCoin = value;
                Singleton<MessageManager>.Instance.CastEvent("Data", tempFriendPre, value, "FriendCoin");
                SaveCommonData();
            }
        }

        int bonusScore;

        public int BonusScore { get { return bonusScore; } set { bonusScore = value; } }

        int winCount;

        public int WinCount { get { return winCount; } set { winCount = value; } }

        int loseCount;

        public int LoseCount { get { return loseCount; } set { loseCount = value; } }

        ObscuredInt totalPower;

        public ObscuredInt TotalPower { get { return totalPower; } set { totalPower = value; } }

        SimpleGuildData mySimpleGuildData;

        public SimpleGuildData MySimpleGuildData { get { return mySimpleGuildData; } protected set { mySimpleGuildData = value; } }

        Dictionary<string, string> reYunDic = new Dictionary<string, string>();

        /// <summary>
        /// Builds attribute growth from the config row and copies the ID and name from it. It
        /// parses the HeroType string with Enum.Parse, which throws ArgumentException when the
        /// string matches no HeroType name. It then seeds all slot dictionaries through
        /// InitClassData.
        /// </summary>
        public HeroInfo(HeroData heroData)
        {
            attriGrowth = new FLAttriGrowth(heroData);
            ID = heroData.ID;
            HeroName = heroData.Name;
            HeroType = (HeroType)Enum.Parse(typeof(HeroType), heroData.HeroType);

            InitClassData();
        }

        /// <summary>
        /// Leaves every slot dictionary empty and attriGrowth null. Indexers such as
        /// EquipedList[pos] or SkillSlotInfo[slot] then have no keys until InitClassData or a
        /// loader fills them.
        /// </summary>
        public HeroInfo()
        {

        }

        /// <summary>
        /// Example: ID 3 yields "Hero_3".
        /// </summary>
        public virtual string RoleName
        {
            get { return "Hero_" + ID; }
        }

        public virtual RoleTypeEnum RoleType
        {
            get { return RoleTypeEnum.Hero; }
        }

        /// <summary>
        /// The base rate is about 1.333 attacks per unit time, so AttackInterval starts at 1 /
        /// 1.3333334 ≈ 0.75. UpdateUniversalData scales this field by the AttackSpeed stat.
        /// </summary>
        float attackSpeed = 1.3333334f;

        public float MoveSpeed { get { return 5.0f; } }
        public float AttackInterval { get { return 1 / attackSpeed; } }


        public int RoleID { get { return 1; } }
        public int MaterialID { get { return 0; } }

        public int RoleLevel { get { return (int)CurLevel; } }

        protected List<ISkillData> _mySkillList = new List<ISkillData>();

        /// <summary>
        /// Rebuilds the interface-typed view of SkillList only when the view is empty or its count
        /// differs from SkillList. The same list instance is returned on every call. GainSkill's
        /// replacement of a predecessor keeps the count the same, so this view changes only when
        /// the number of skills changes.
        /// </summary>
        public virtual List<ISkillData> MySkillList
        {
            get
            {
                if (_mySkillList.Count == 0 || _mySkillList.Count != SkillList.Count)
                {
                    _mySkillList.Clear();
                    SkillList.ForEach(delegate (SkillInfo SInfo) { _mySkillList.Add(SInfo); });
                }
                return _mySkillList;
            }
        }

        List<IGeniusData> _myGeniusList = new List<IGeniusData>();

        /// <summary>
        /// Rebuilds the list on every access from the genius entries whose IsEquiped flag is set.
        /// It reuses one list instance, so a caller holding an earlier result sees it cleared and
        /// refilled by the next access.
        /// </summary>
        public List<IGeniusData> MyGeniusList
        {
            get
            {
                _myGeniusList.Clear();
                foreach (GeniusInfo geInfo in GeniusList) 
                {
                    if (geInfo.IsEquiped)
                    {
                        _myGeniusList.Add(geInfo);
                    }
                }
                return _myGeniusList;
            }
        }

        List<JewelSkillInfo> myJewelSkillList = new List<JewelSkillInfo>();

        /// <summary>
        /// Walks the jewels JewelManager reports as equipped, resolves each key through
        /// AllJewelList, and keeps the skill of each Super jewel whose value is positive. The list
        /// is cleared and refilled on each access. A key missing from AllJewelList throws.
        /// </summary>
        public virtual List<JewelSkillInfo> MyJewelSkillList
        {
            get
            {
                myJewelSkillList.Clear();
                foreach (KeyValuePair<ObscuredInt, ObscuredInt> pair in Singleton<JewelManager>.Instance.EquipedJewelList)
                {
                    JewelBaseInfo info = Singleton<JewelManager>.Instance.AllJewelList[pair.Key];
                    if (info.ThisJewelType == JewelType.Super && (int)pair.Value > 0)
                    {
                        myJewelSkillList.Add(((SuperJewelInfo)info).ThisSkill);
                    }
                }
                return myJewelSkillList;
            }
        }
        public virtual Dictionary<ObscuredInt, ObscuredInt> MyJewelList { get { return Singleton<JewelManager>.Instance.EquipedJewelList; } }

        public virtual Dictionary<int, PetInfo> CurrentPetSlot { get { return Singleton<PetManager>.Instance.CurrentPetSlot; } }

        /// <summary>
        /// Returns a new list on each call, holding only the occupied pet slots. Empty slots are
        /// stored as null in CurrentPetSlot and are skipped.
        /// </summary>
        public virtual List<IPetData> MyPetList
        {
            get
            {
                List<IPetData> iPetDataList = new List<IPetData>();
                foreach (KeyValuePair<int, PetInfo> pair in Singleton<PetManager>.Instance.CurrentPetSlot)
                {
                    if (pair.Value != null)
                    {
                        iPetDataList.Add(pair.Value);
                    }
                }
                return iPetDataList;
            }
        }

        public virtual List<PetInfo> MyPetInfoList { get { return Singleton<PetManager>.Instance.CurrentPetList; } }

        public float Height { get { return 1; } }
        public float ColliderRadius { get { return 0.5f; } }
        public RoleFightMode FightMode { get { return RoleFightMode.Melee; } }
        /// <summary>
        /// Archer and Mage get a range of 1.3. Every other type, including Warrior and Knight,
        /// returns 0, even though FightMode always reports Melee.
        /// </summary>
        public float ShootRange { get { return (HeroType == Data.HeroType.Archer || HeroType == Data.HeroType.Mage) ? 1.3f : 0; } }

        /// <summary>
        /// The fashion bonus is a summed fraction applied on read. Example: two worn pieces with HP
        /// bonuses of 0.1 and 0.05 give multiple 0.15, so a finalAttribute.HP of 1000 reads as
        /// 1150. These getters read finalAttribute, so they reflect gear changes only after
        /// UpdateUniversalData has run.
        /// </summary>
        public float MaxHP
        {
            get
            {
                float multiple = GetFashionBonus(SLAttri.HP);
                return finalAttribute.HP * (1 + multiple);
            }
        }

        /// <summary>
        /// Warrior and Archer use physical attack and its fashion bonus. Every other type uses
        /// magic attack. This split matches DamageType below.
        /// </summary>
        public float Attack
        {
            get
            {
                if (HeroType == Data.HeroType.Warrior || HeroType == Data.HeroType.Archer)
                {
                    float multiple = GetFashionBonus(SLAttri.PhyAttack);
                    return finalAttribute.PhyAttack * (1 + multiple);
                }
                else
                {
                    float multiple = GetFashionBonus(SLAttri.MagAttack);
                    return finalAttribute.MagAttack * (1 + multiple);
                }
            }
        }

        public DamageType DamageType
        {
            get
            {
                if (HeroType == Data.HeroType.Warrior || HeroType == Data.HeroType.Archer)
                {
                    return global::DamageType.PhysicalDamage;
                }
                else
                {
                    return global::DamageType.MagicDamage;
                }
            }
        }

        /// <summary>
        /// Each remaining stat uses the same rule as MaxHP: the final stat times 1 plus the sum of
        /// worn fashion bonuses for that SLAttri.
        /// </summary>
        public float Armour { get { float multiple = GetFashionBonus(SLAttri.Armour); return finalAttribute.Armour * (1 + multiple); } }
        public float MagicRes { get { float multiple = GetFashionBonus(SLAttri.MagicRes); return finalAttribute.MagicRes * (1 + multiple); } }
        public float Dodge { get { float multiple = GetFashionBonus(SLAttri.Dodge); return finalAttribute.Dodge * (1 + multiple); } }
        public float Hit { get { float multiple = GetFashionBonus(SLAttri.Hit); return finalAttribute.Hit * (1 + multiple); } }
        public float Tenacity { get { float multiple = GetFashionBonus(SLAttri.Tenacity); return finalAttribute.Tenacity * (1 + multiple); } }
        public float Crit { get { float multiple = GetFashionBonus(SLAttri.Critical); return finalAttribute.Critical * (1 + multiple); } }
        public float Arp { get { float multiple = GetFashionBonus(SLAttri.Arp); return finalAttribute.Arp * (1 + multiple); } }
        public float Mgp { get { float multiple = GetFashionBonus(SLAttri.Mgp); return finalAttribute.Mgp * (1 + multiple); } }

        public float ScaleValue { get { return 1.0f; } }

        int currentPvpRank;

        public int CurrentPvpRank { get { return currentPvpRank; } set { currentPvpRank = value; } }

        int topPvpRank;

        public int TopPvpRank { get { return topPvpRank; } set { topPvpRank = value; } }

        int powerRank;

        public int PowerRank { get { return powerRank; } set { powerRank = value; } }

        int bonusRank;

        public int BonusRank { get { return bonusRank; } set { bonusRank = value; } }
        int stageRank;

        public int StageRank { get { return stageRank; } set { stageRank = value; } }

        int pvpDamageRank;

        public int PvpDamageRank { get { return pvpDamageRank; } set { pvpDamageRank = value; } }

        /// <summary>
        /// Returns a new hero built only from the config row whose HeroType string matches this
        /// hero's type. It is not a copy of this hero's progress: level, gear and currencies come
        /// out at their defaults. If no row matches, Find returns null and the constructor receives
        /// null.
        /// </summary>
        public HeroInfo GetCopy()
        {
            HeroData heroData = MonoSingleton<LocalData>.Instance.HeroDataList.Find(delegate (HeroData hd) { return hd.HeroType == HeroType.ToString(); });
            return new HeroInfo(heroData);
        }


        protected FLAttriGrowth attriGrowth;

        public FLAttriGrowth AttriGrowth { get { return attriGrowth; } set { attriGrowth = value; } }

        /// <summary>
        /// Recomputed on every access from the growth table at the current level, so it changes as
        /// soon as CurLevel changes, with no cached value.
        /// </summary>
        public FLAttribute BaseFLAttribute { get { return FLAttribute.GetFromGrowth(attriGrowth, (int)CurLevel, HeroType); } }

        public FLAttribute UserBaseFLAttribute { get { return userBaseFLAttribute; } }

        int id;

        public int ID { get { return id; } protected set { id = value; } }

        string heroName;

        public string HeroName { get{ return heroName;  } protected set { heroName = value; } }

        HeroType heroType;

        public HeroType HeroType { get { return heroType; } protected set { heroType = value; } }

        protected FLAttribute userBaseFLAttribute;

        /// <summary>
        /// Seeds every fixed-key dictionary so the indexers elsewhere find their keys. Equipment,
        /// fashion, skill, genius and forge slots start at null, forge costs and item counts at 0,
        /// refine entries as fresh RefineInfo, and dungeon progress at 1. Only EquipedList is
        /// cleared first. The other Add calls throw ArgumentException on keys that already exist,
        /// so this runs once per instance.
        /// </summary>
        protected void InitClassData()
        {
            EquipedList.Clear();
            EquipedList.Add(EquipPos.Armour, null);
            EquipedList.Add(EquipPos.Boots, null);
            EquipedList.Add(EquipPos.Glove, null);
            EquipedList.Add(EquipPos.Helmet, null);
            EquipedList.Add(EquipPos.Necklace, null);
            EquipedList.Add(EquipPos.OHWeapon, null);
            EquipedList.Add(EquipPos.Ring, null);
            EquipedList.Add(EquipPos.Weapon, null);

            MakeEquipList.Add(1, null);
            MakeEquipList.Add(2, null);
            MakeEquipList.Add(3, null);

            MakeEquipMeltCost.Add(1, 0);
            MakeEquipMeltCost.Add(2, 0);
            MakeEquipMeltCost.Add(3, 0);

            BodyFashionList.Add(FashionPos.Belt, null);
            BodyFashionList.Add(FashionPos.Bracer, null);
            BodyFashionList.Add(FashionPos.Helmet, null);
            BodyFashionList.Add(FashionPos.Mask, null);
            BodyFashionList.Add(FashionPos.Weapon, null);
            BodyFashionList.Add(FashionPos.Wing, null);

            // Gives every known item a zero count, so AddNewItem and RemoveItem can index
            // ItemInfoList for any item without checking first.
            List<ItemInfo> items = Singleton<ItemManager>.Instance.AllItemDic.Values.ToList();
            items.ForEach(delegate (ItemInfo item)
            {
                ItemInfoList.Add(item, 0);
            });

            foreach (KeyValuePair<ItemInfo, ObscuredInt> kvp in ItemInfoList)
            {
                // Registers a ResourceRecord entry for each item under "Item_" plus its id, for
                // example "Item_7". AddNewItem and RemoveItem check this entry before changing a
                // count and set it afterwards.
                ResourceRecord.CreateValue("Item_" + kvp.Key.ID, kvp.Value);
            }

            SkillSlotInfo.Add(1, null);
            SkillSlotInfo.Add(2, null);
            SkillSlotInfo.Add(3, null);

            PosRefineData.Add(EquipPos.Armour, new RefineInfo(EquipPos.Armour));
            PosRefineData.Add(EquipPos.Boots, new RefineInfo(EquipPos.Boots));
            PosRefineData.Add(EquipPos.Glove, new RefineInfo(EquipPos.Glove));
            PosRefineData.Add(EquipPos.Helmet, new RefineInfo(EquipPos.Helmet));
            PosRefineData.Add(EquipPos.Necklace, new RefineInfo(EquipPos.Necklace));
            PosRefineData.Add(EquipPos.OHWeapon, new RefineInfo(EquipPos.OHWeapon));
            PosRefineData.Add(EquipPos.Ring, new RefineInfo(EquipPos.Ring));
            PosRefineData.Add(EquipPos.Weapon, new RefineInfo(EquipPos.Weapon));

            // Gives every genius in GeniusManager a zero fragment count, so GainGeniusFrag and
            // ExpendGeniusFrag can index GeniusFragList directly.
            Singleton<GeniusManager>.Instance.AllGeniusList.ForEach(delegate (GeniusInfo geInfo)
            {
                GeniusFragList.Add(geInfo.Id, 0);
            });

            GeniusSlotInfo.Add(1, null);
            GeniusSlotInfo.Add(2, null);
            GeniusSlotInfo.Add(3, null);
            GeniusSlotInfo.Add(4, null);
            GeniusSlotInfo.Add(5, null);
            GeniusSlotInfo.Add(6, null);

            foreach (int dungeonId in Singleton<DungeonManager>.Instance.AllDungeonList.Keys)
            {
                DungeonPassList.Add(dungeonId, 1);
            }

            // Allocated attributes start empty. ResetUserAttri, GetBonusAttriWhenUpgrade and the
            // loaders later replace or fill them.
            userBaseFLAttribute = new FLAttribute();
        }

        /// <summary>
        /// Puts the item into its own EquipPosition slot. When that slot was occupied, the old item
        /// leaves first: the slot is reassigned, then OnGetOff runs on the old item and OnEquiped
        /// on the new one. It then hands jewel placement to JewelManager, saves equipment, and
        /// fires the power and "ChangeEquip" events. The old item is not moved back into
        /// BagEquipList here.
        /// </summary>
        public void WearEquip(EquipInfo equip)
        {
            EquipInfo preEquip = null;
            if (EquipedList[equip.EquipPosition] == null)
            {
                EquipedList[equip.EquipPosition] = equip;
                equip.OnEquiped();
            }
            else
            {
                preEquip = EquipedList[equip.EquipPosition];
                EquipedList[equip.EquipPosition] = equip;
                preEquip.OnGetOff();
                equip.OnEquiped();
            }
            // preEquip is null when the slot was empty, so ChangeEquip is called with a null first
            // argument in that case.
            Singleton<JewelManager>.Instance.ChangeEquip(preEquip, equip);
            SaveEquipData();
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Jewel");
            Singleton<MessageManager>.Instance.CastEvent("Data", preEquip, equip, "ChangeEquip");
        }

        /// <summary>
        /// Does nothing for a position that has no key. For a known position it detaches the item,
        /// empties the slot, tells JewelManager the position was stripped, then saves and notifies,
        /// the same way WearEquip does.
        /// </summary>
        public void GetOffEquip(EquipPos pos)
        {
            if (EquipedList.ContainsKey(pos))
            {
                EquipInfo geInfo = EquipedList[pos];
                geInfo.OnGetOff();
                EquipedList[pos] = null;
                Singleton<JewelManager>.Instance.TakeOffEquip(pos);
                SaveEquipData();
                Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Jewel");
                Singleton<MessageManager>.Instance.CastEvent("Data", geInfo, null, "ChangeEquip");
            }
        }

        public void AddNewEquipToBag(EquipInfo equip)
        {
            AddNewEquipToBag(equip, true);
        }

        /// <summary>
        /// When the bag is full, the method returns before anything is saved or logged, so the item
        /// is dropped. An item already in the bag is not added again, but it is still saved, and if
        /// Purple or better it is still logged. A newly added item whose color is set to auto-sell
        /// is sold right away, and only unsold items fire "GetEquip".
        /// </summary>
        public void AddNewEquipToBag(EquipInfo equip, bool needSave)
        {
            if (BagEquipList.Count >= (int)BagCapacity)
            {
                return;
            }
            if (!BagEquipList.Contains(equip))
            {
                BagEquipList.Add(equip);

                // EquipAutoSellData is indexed by EquipColor, so every color needs an entry in
                // GameSetting.
                if (Singleton<GameSetting>.Instance.EquipAutoSellData[equip.EquipColor])
                {
                    equip.Sell();
                }
                else
                {
                    Singleton<MessageManager>.Instance.CastEvent("Data", null, equip, "GetEquip");
                }
            }
            if (needSave)
            {
                SaveEquipData();
            }
            // Logs Purple and higher drops with NormalStage as their source. ForceAddEquipToBag
            // takes the source from its caller instead.
            if (equip.EquipColor >= EquipColor.Purple)
            {
                IxviVexDataLog.LogItemProduce(equip.ID, equip.LocalName, 1, 1, RewardSourceType.NormalStage, (int)IxviVexDataLog.ResourceFlowType.怪物掉落);
            }
        }

        /// <summary>
        /// Works like AddNewEquipToBag, with two differences: it never auto-sells, and it logs
        /// under the source the caller passes. A full bag still drops the item silently.
        /// </summary>
        public void ForceAddEquipToBag(EquipInfo equip,RewardSourceType itemsource, bool needSave = true)
        {
            if (BagEquipList.Count >= (int)BagCapacity)
            {
                return;
            }
            if (!BagEquipList.Contains(equip))
            {
                BagEquipList.Add(equip);
                Singleton<MessageManager>.Instance.CastEvent("Data", null, equip, "GetEquip");
            }
            if (needSave)
            {
                SaveEquipData();
            }
            if (equip.EquipColor >= EquipColor.Purple)
            {
                IxviVexDataLog.LogItemProduce(equip.ID, equip.LocalName, 1, 1, itemsource, (int)IxviVexDataLog.ResourceFlowType.怪物掉落);
            }
        }

        /// <summary>
        /// The ResourceRecord entry is checked against the current count before the count changes,
        /// then updated to the new count afterwards. The change is also reported to
        /// GameCountManager, fired as "ItemChange", and saved. An item not seeded in ItemInfoList
        /// throws KeyNotFoundException at the first lookup.
        /// </summary>
        public void AddNewItem(ItemInfo item, int num, RewardSourceType itemsource = RewardSourceType.Other)
        {
            ResourceRecord.CheckValue("Item_" + item.ID, ItemInfoList[item]);
            ItemInfoList[item] = ItemInfoList[item] + num;
            Singleton<GameCountManager>.Instance.AddItem(item.ID, num);
            ResourceRecord.SetValue("Item_" + item.ID, ItemInfoList[item]);
            Singleton<MessageManager>.Instance.CastEvent("Data", "ItemChange");
            SaveItemData();
            // Produce logging is skipped for items with NeedRemain false and for the item whose ID
            // is 2. Every other item is logged with its new total from ItemManager.
            if (!item.NeedRemain || item.ID == 2)
            {
                return;
            }
            IxviVexDataLog.LogItemProduce(item.ID, item.LocalName, num, Singleton<ItemManager>.Instance.GetItemNumById(item.ID), itemsource, (int)IxviVexDataLog.ResourceFlowType.物品获得);
        }

        /// <summary>
        /// Removes only when the held count covers num. Otherwise it just writes a debug message
        /// and changes nothing. On success it lowers the count, credits gold at SellPrice × num,
        /// keeps ResourceRecord and GameCountManager in step, notifies, and saves. It then logs the
        /// consumption, except for the same cases AddNewItem skips.
        /// </summary>
        public void RemoveItem(ItemInfo item, int num)
        {
            ResourceRecord.CheckValue("Item_" + item.ID, ItemInfoList[item]);
            Singleton<GameCountManager>.Instance.CheckItem(item.ID);
            int tempHaveNum = (int)ItemInfoList[item];
            if (tempHaveNum >= num)
            {
                ItemInfoList[item] = tempHaveNum - num;

                if ((int)item.SellPrice > 0)
                {
                    // Writes the gold field directly, so the Gold setter's event and
                    // SaveCommonData do not run for this credit. Example: SellPrice 5 and num 3
                    // add 15 gold.
                    gold += (int)item.SellPrice * num;
                }

                ResourceRecord.SetValue("Item_" + item.ID, ItemInfoList[item]);
                Singleton<GameCountManager>.Instance.CostItem(item.ID, num);
                Singleton<MessageManager>.Instance.CastEvent("Data", "ItemChange");
                SaveItemData();
                if (!item.NeedRemain || item.ID == 2)
                {
                    return;
                }
                IxviVexDataLog.LogItemConsume(item.ID, item.LocalName, num, ItemInfoList[item], IxviVexDataLog.ItemConsumeType.Default, (int)IxviVexDataLog.ResourceFlowType.物品获得);
            }
            else
            {
                Debug.Log("物品数量不足");
            }
        }

        /// <summary>
        /// Mirrors WearEquip for fashion: it replaces the occupant of the piece's FaPosition, runs
        /// OnGetOff and OnEquiped in order, refreshes the hero's visible fashion, notifies, then
        /// saves.
        /// </summary>
        public void WearFashion(FashionInfo fashion)
        {
            FashionInfo preFashion = null;
            if (BodyFashionList[fashion.FaPosition] == null)
            {
                BodyFashionList[fashion.FaPosition] = fashion;
                fashion.OnEquiped();
            }
            else
            {
                preFashion = BodyFashionList[fashion.FaPosition];
                BodyFashionList[fashion.FaPosition] = fashion;
                preFashion.OnGetOff();
                fashion.OnEquiped();
            }

            Singleton<FashionManager>.Instance.RefreshMyselfRoleFashion();
            Singleton<MessageManager>.Instance.CastEvent("Data", preFashion, fashion, "ChangeFashion");
            SaveFashionData();
        }

        /// <summary>
        /// Positions with no key are ignored. The worn piece is detached and the slot set to null
        /// before the appearance refresh and save.
        /// </summary>
        public void GetOffFashion(FashionPos pos)
        {
            if (BodyFashionList.ContainsKey(pos))
            {
                FashionInfo formerFaInfo = BodyFashionList[pos];
                formerFaInfo.OnGetOff();
                BodyFashionList[pos] = null;
                Singleton<FashionManager>.Instance.RefreshMyselfRoleFashion();
                Singleton<MessageManager>.Instance.CastEvent("Data", formerFaInfo, null, "ChangeFashion");
                SaveFashionData();
            }
        }

        /// <summary>
        /// The bag holds each fashion instance once. A repeat Contains match changes nothing and
        /// does not save.
        /// </summary>
        public void AddNewFashionToBag(FashionInfo fashion)
        {
            if (!BagFashionList.Contains(fashion))
            {
                BagFashionList.Add(fashion);
                Singleton<MessageManager>.Instance.CastEvent("Data", null, fashion, "GetFashion");
                SaveFashionData();
            }
        }

        /// <summary>
        /// A skill with a positive LastSkillId upgrades an owned predecessor. The predecessor is
        /// removed, the new skill takes its level, and if the predecessor was in a slot, the new
        /// skill is equipped into that same slot. A skill with no predecessor is simply appended.
        /// ContainsSkill blocks duplicates and also blocks a skill whose successor is already
        /// owned.
        /// </summary>
        public void GainSkill(SkillInfo skill)
        {
            if (!ContainsSkill(skill))
            {
                if (skill.LastSkillId > 0)
                {
                    SkillInfo lastSkill = SkillList.Find(delegate (SkillInfo t) { return t.Id == skill.LastSkillId; });
                    SkillList.Remove(lastSkill);
                    skill.SetLevel((int)lastSkill.CurrentLevel);
                    SkillList.Add(skill);
                    if (lastSkill.IsSelect)
                    {
                        EquipSkill(lastSkill.SkillSlotId, skill);
                    }
                }
                else
                {
                    SkillList.Add(skill);
                }
                Singleton<MessageManager>.Instance.CastEvent("Data", null, skill, "GainSkill");
                SaveSkillData();
            }
        }

        /// <summary>
        /// Refuses any skill not in SkillList. The slot's previous occupant gets CancelSelect
        /// before the new skill is selected into the slot, which keeps only one selected skill per
        /// slot.
        /// </summary>
        public void EquipSkill(int slotId, SkillInfo skill)
        {
            if (!SkillList.Contains(skill))
            {
                return;
            }
            if (SkillSlotInfo[slotId] != null)
            {
                SkillSlotInfo[slotId].CancelSelect();
            }
            skill.Select(slotId);
            SkillSlotInfo[slotId] = skill;
            Singleton<MessageManager>.Instance.CastEvent("Data", "EquipSkill");
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Skill");
            SaveSkillData();
        }

        /// <summary>
        /// Matches by Id, so a separate instance of an owned skill also counts. It also returns
        /// true when some owned skill names this one as its LastSkillId, meaning the skill has
        /// already been upgraded past.
        /// </summary>
        public bool ContainsSkill(SkillInfo skill)
        {
            SkillInfo s1 = SkillList.Find(delegate (SkillInfo s) { return s.Id == skill.Id; });
            SkillInfo lastSkillId = SkillList.Find(delegate (SkillInfo s) { return s.LastSkillId == skill.Id; });
            return s1 != null || lastSkillId != null;
        }

        /// <summary>
        /// Calls Reset on every owned skill, then fires "ResetSkill". Nothing is saved here.
        /// </summary>
        public void ResetAllSkill()
        {
            foreach (SkillInfo info in SkillList)
            {
                info.Reset();
            }
            Singleton<MessageManager>.Instance.CastEvent("Data", "ResetSkill");
        }

        /// <summary>
        /// Adds fragments for one genius and records the gain with GameCountManager, then notifies
        /// and saves. It logs the gain under the genius name with "碎片" appended, with the new count
        /// and flow type 6. A geId missing from GeniusManager makes the name lookup return null.
        /// </summary>
        public void GainGeniusFrag(int geId, int num, RewardSourceType itemsource = RewardSourceType.Other)
        {
            GeniusFragList[geId] = GeniusFragList[geId] + num;
            Singleton<GameCountManager>.Instance.AddGenius(geId, num);
            Singleton<MessageManager>.Instance.CastEvent("Data", "GeFragChange");
            SaveGeniusData();
            IxviVexDataLog.LogItemProduce(geId, Singleton<GeniusManager>.Instance.AllGeniusList.Find(t => t.Id == geId).Name+"碎片", num, GeniusFragList[geId], itemsource, 6);
        }

        /// <summary>
        /// Calls GameCountManager.CheckGenius before changing the count, the same way RemoveItem
        /// checks an item first. It then subtracts num from the count and records the cost.
        /// </summary>
        public void ExpendGeniusFrag(int geId, int num, IxviVexDataLog.ItemConsumeType itemsource = IxviVexDataLog.ItemConsumeType.Default)
        {
            Singleton<GameCountManager>.Instance.CheckGenius(geId);
            GeniusFragList[geId] = GeniusFragList[geId] - num;
            Singleton<GameCountManager>.Instance.CostGenius(geId, num);
            Singleton<MessageManager>.Instance.CastEvent("Data", "GeFragChange");
            SaveGeniusData();
            IxviVexDataLog.LogItemConsume(geId, Singleton<GeniusManager>.Instance.AllGeniusList.Find(t => t.Id == geId).Name+"碎片", num, GeniusFragList[geId], 
                    itemsource , 6);
        }

        /// <summary>
        /// Matches by Id, so Unlock and the "GainNewGenius" event happen only the first time a
        /// genius is gained. Nothing is saved here.
        /// </summary>
        public void GainNewGenius(GeniusInfo geInfo)
        {
            GeniusInfo tempGeInfo = GeniusList.Find(delegate (GeniusInfo t) { return t.Id == geInfo.Id; });
            if (tempGeInfo == null)
            {
                GeniusList.Add(geInfo);
                geInfo.Unlock();
                Singleton<MessageManager>.Instance.CastEvent("Data", "GainNewGenius");
            }
        }

        /// <summary>
        /// Clears the IsEquiped flag on whatever held the slot, sets it on the incoming genius, and
        /// stores it. MyGeniusList is built from these flags, so they have to track the slot
        /// contents.
        /// </summary>
        public void EquipGenius(int slotId, GeniusInfo geInfo)
        {
            GeniusInfo preGeInfo = GeniusSlotInfo[slotId];
            if (preGeInfo != null)
            {
                preGeInfo.IsEquiped = false;
            }
            geInfo.IsEquiped = true;
            GeniusSlotInfo[slotId] = geInfo;
            Singleton<MessageManager>.Instance.CastEvent("Data", preGeInfo, geInfo, "EquipGenius");
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Genius");
            SaveGeniusData();
        }

        /// <summary>
        /// Does nothing for an empty slot. Otherwise it clears the flag and the slot and notifies,
        /// as EquipGenius does.
        /// </summary>
        public void UnEquipGenius(int slotId)
        {
            GeniusInfo geInfo = GeniusSlotInfo[slotId];
            if (geInfo != null)
            {
                geInfo.IsEquiped = false;
                GeniusSlotInfo[slotId] = null;
                Singleton<MessageManager>.Instance.CastEvent("Data", geInfo, null, "UnEquipGenius");
                Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Genius");
            }
        }

        public bool ContainsGenius(GeniusInfo geInfo)
        {
            GeniusInfo gInfo = GeniusList.Find(delegate (GeniusInfo g) { return g.Id == geInfo.Id; });
            return (gInfo != null);
        }

        /// <summary>
        /// Looks up the artifact tied to the dungeon and adds it only when no owned artifact has
        /// the same Id, so each dungeon unlocks its artifact once.
        /// </summary>
        public void UnlockArtifact(int dungeonId)
        {
            ArtifactInfo unlockArtifact = Singleton<ArtifactManager>.Instance.GetArtifactByDungeonId(dungeonId);
            ArtifactInfo temArtifact = ArtifactList.Find(delegate (ArtifactInfo a) { return a.Id == unlockArtifact.Id; });
            if (temArtifact != null)
            {
                return;
            }
            ArtifactList.Add(unlockArtifact);
            Singleton<MessageManager>.Instance.CastEvent("Data", 0, 0, "UnlockArtifact");
            SaveArtifactData();
        }

        /// <summary>
        /// Warrior maps to Strength, Knight to Spirit, Archer to Agility and Mage to Intelligence.
        /// Any other HeroType falls back to Strength.
        /// </summary>
        public FLAttri GetMainAttri()
        {
            FLAttri mainAttri = FLAttri.Strength;
            switch (HeroType)
            {
                case HeroType.Warrior:
                    mainAttri = FLAttri.Strength;
                    break;
                case HeroType.Knight:
                    mainAttri = FLAttri.Spirit;
                    break;
                case HeroType.Archer:
                    mainAttri = FLAttri.Agility;
                    break;
                case HeroType.Mage:
                    mainAttri = FLAttri.Intelligence;
                    break;
                default:
                    break;
            }
            return mainAttri;
        }

        /// <summary>
        /// Levels one position, then fires two events: "Refine" with the RefineInfo and
        /// "RefineTask" with a count of 1, before saving.
        /// </summary>
        public void RefineLevelUp(EquipPos pos)
        {
            RefineInfo ref_info = PosRefineData[pos];
            ref_info.LevelUp();
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Attri");
            Singleton<MessageManager>.Instance.CastEvent("Data", null, ref_info, "Refine");
            Singleton<MessageManager>.Instance.CastEvent("Data", null, 1, "RefineTask");
            SaveRefineData();
        }

        /// <summary>
        /// Each pass of the outer loop levels every eligible position once, and passes repeat until
        /// HaveAnyNormalRefine finds none left. Levels are therefore spread evenly across
        /// positions. Example: two equipped positions that can each take three more levels give
        /// tempNum 6. Only one event pair and one save happen, after the loop.
        /// </summary>
        public void QuickRefine()
        {
            int tempNum = 0;
            while (HaveAnyNormalRefine())
            {
                foreach (RefineInfo ref_info in PosRefineData.Values)
                {
                    if (ref_info.CanLevelUp && !ref_info.ReachMaxLevel && EquipedList[ref_info.EquipPosition] != null)
                    {
                        ref_info.LevelUp();
                        tempNum += 1;
                    }
                }
            }
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Attri");
            Singleton<MessageManager>.Instance.CastEvent("Data", null, tempNum, "QuickRefine");
            SaveRefineData();
        }

        /// <summary>
        /// A position is eligible when its refine can level up, has not reached its maximum, and
        /// has equipment worn. QuickRefine applies the same three tests inside its loop.
        /// </summary>
        public bool HaveAnyNormalRefine()
        {
            foreach (RefineInfo ref_info in PosRefineData.Values)
            {
                if (ref_info.CanLevelUp && !ref_info.ReachMaxLevel && EquipedList[ref_info.EquipPosition] != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Advances the refine rank of one position, then notifies and saves. Unlike RefineLevelUp,
        /// it fires no "RefineTask" event.
        /// </summary>
        public void RefineRankUp(EquipPos pos)
        {
            RefineInfo ref_info = PosRefineData[pos];
            ref_info.RankUp();
            Singleton<MessageManager>.Instance.CastEvent("Data", null, ref_info, "Refine");
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Attri");

            SaveRefineData();
        }

        /// <summary>
        /// Reborn runs in a fixed order. Gold is converted to diamonds before gold is zeroed,
        /// jewels are unloaded, and all worn gear is taken off and then melted with the bag
        /// contents. Refine, skills, stage, dungeons, artifacts, level, experience and attribute
        /// points are reset. Non-kept items are zeroed, and new forge items are created. It ends by
        /// saving the refine, dungeon, genius and artifact data.
        /// </summary>
        public void RebornHero()
        {
            // 将金币换成钻石
            int exchangedDMD = exchangeGoldToDiamond();
            // The exchange reads the current Gold, so it has to run before Gold is set to 0 on the
            // next line. Both assignments go through setters, so each fires its event and saves
            // the common data.
            Diamond = Diamond + exchangedDMD;
            Gold = 0;
            Singleton<JewelManager>.Instance.UnloadAllJewel();

            // Positions are collected first, and GetOffEquip runs afterwards. GetOffEquip writes
            // into EquipedList, and writing to a Dictionary while a foreach enumerates it makes
            // the enumerator throw.
            List<EquipPos> eqPosList = new List<EquipPos>();

            foreach (KeyValuePair<EquipPos, EquipInfo> pair in EquipedList)
            {
                if (pair.Value != null)
                {
                    eqPosList.Add(pair.Value.EquipPosition);
                }
            }

            int i;
            for (i = 0; i < eqPosList.Count; i++)
            {
                GetOffEquip(eqPosList[i]);
            }

            // Melten runs over a copy, so any change it makes to BagEquipList cannot disturb this
            // loop.
            List<EquipInfo> tempEquipList = new List<EquipInfo>();

            BagEquipList.ForEach(delegate (EquipInfo equip)
            {
                tempEquipList.Add(equip);
            });

            foreach (EquipInfo equip in tempEquipList)
            {
                equip.Melten();
            }

            foreach (KeyValuePair<EquipPos, RefineInfo> pair in PosRefineData)
            {
                pair.Value.ResetLevel();
            }

            foreach (SkillInfo info in SkillList)
            {
                info.Reset();
            }

            // Writes the field directly, so no "SetCurMaxStage" event fires for the reset.
            curMaxStage = 1;

            DungeonPassList.Clear();
            ArtifactList.Clear();

            foreach (int dungeonId in Singleton<DungeonManager>.Instance.AllDungeonList.Keys)
            {
                DungeonPassList.Add(dungeonId, 1);
            }

            CurLevel = 1;
            CurExp = 0;

            userBaseFLAttribute.Clear();
            unSavedAttriNum = 0;
            unSavedAttri.Clear();
            // The fresh pool is 100 points per reborn level, the same reborn share ResetUserAttri
            // grants. Example: reborn level 2 gives 200.
            leftAttribute = 100 * (int)Singleton<UpgradeManager>.Instance.ReBornLevel;
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "RefreshAll");

            // 清理背包的道具
            Dictionary<ItemInfo, ObscuredInt> tempItemDic = new Dictionary<ItemInfo, ObscuredInt>();
            foreach (var item in ItemInfoList)
            {
                if (item.Key.NeedRemain)
                {
                    tempItemDic.Add(item.Key, item.Value);
                }
                else
                {
                    tempItemDic.Add(item.Key, 0);
                }
            }

            Singleton<EquipManager>.Instance.CreateEquipToMake(1);
            Singleton<EquipManager>.Instance.CreateEquipToMake(2);
            Singleton<EquipManager>.Instance.CreateEquipToMake(3);

            ItemInfoList = tempItemDic;

            SaveRefineData();
            SaveDungeonData();
            SaveGeniusData();
            SaveArtifactData();
        }

        /// <summary>
        /// Takes the exchange rows whose Id equals the current reborn level, in table order. It
        /// returns the DiamondNum of the first row whose GoldNum is at least the hero's gold. If no
        /// row qualifies, it returns the last row of the whole table. Example: rows (1000 → 10) and
        /// (5000 → 30) with 3000 gold skip the first row and return 30. With 9000 gold, the table's
        /// final row is used.
        /// </summary>
        int exchangeGoldToDiamond()
        {
            var last_exrate = 0;
            var curr_list = new List<RebornExchangeRate>();
            curr_list.Clear();
            foreach (var item in MonoSingleton<LocalData>.Instance.RebornExchangeRateData)
            {
                if (item.Id == (int)Singleton<UpgradeManager>.Instance.ReBornLevel)
                {
                    curr_list.Add(item);
                }
            }
            foreach (var item in curr_list)
            {
                if (User.Me.CurHero.Gold - item.GoldNum <= 0)
                {
                    last_exrate = item.DiamondNum;
                    return last_exrate;
                }
            }
            var count = MonoSingleton<LocalData>.Instance.RebornExchangeRateData.Count;
            return MonoSingleton<LocalData>.Instance.RebornExchangeRateData[count - 1].DiamondNum;
        }

        /// <summary>
        /// Replaces the confirmed attributes with the pending allocation instead of adding to them.
        /// It then clears the pending points and sets the unspent pool to extraAttri, discarding
        /// any earlier pool.
        /// </summary>
        public void GetBonusAttriWhenUpgrade(int extraAttri)
        {
            userBaseFLAttribute = unSavedAttri;
            unSavedAttriNum = 0;
            unSavedAttri.Clear();
            leftAttribute = extraAttri;
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "RefreshAll");
            SaveAttriData();
        }

        /// <summary>
        /// Adds the pending allocation onto the confirmed attributes, then empties the pending
        /// side. Because leftAttribute is left alone, the saved total of left plus pending drops by
        /// the amount just confirmed.
        /// </summary>
        public void ConfirmUnsavedAttri()
        {
            userBaseFLAttribute += unSavedAttri;
            Dictionary<FLAttri, float> tempDic = unSavedAttri.GetNonEmptyAttriList();
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<FLAttri, float> pair in tempDic)
            {
                stringBuilder.Append(AttributeUIUtil.GetFLAttriString(pair.Key));
                stringBuilder.Append(pair.Value);
                stringBuilder.Append(LocalizationHelper.FormatString("LOCAL_TEXT_CS_686"));
            }
            unSavedAttriNum = 0;
            unSavedAttri.Clear();
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Attri");
            SaveAttriData();
            Singleton<MessageManager>.Instance.CastEvent("Data", "ConfirmUnsavedAttri");
        }

        /// <summary>
        /// Discards any manual pending allocation and redistributes all uncommitted points through
        /// the recommended growth table for this HeroType. Example: 10 unspent and 4 pending gives
        /// GetRecomAttri(14), unSavedAttriNum 14 and leftAttribute 0. Nothing is confirmed until
        /// ConfirmUnsavedAttri runs.
        /// </summary>
        public void RecomAddAttri()
        {
            unSavedAttri.Clear();
            HeroRecomGrowInfo hrgInfo = new HeroRecomGrowInfo(
                    MonoSingleton<LocalData>.Instance.HeroAttriRecomDataList.Find(delegate (HeroAttriRecomData t) { return t.HeroType == HeroType.ToString(); }));

            unSavedAttri += hrgInfo.GetRecomAttri((int)leftAttribute + (int)unSavedAttriNum);
            unSavedAttriNum = unSavedAttriNum + leftAttribute;
            leftAttribute = 0;
            Singleton<MessageManager>.Instance.CastEvent("Data", "RecomAddAttri");
        }

        /// <summary>
        /// Moves num points from the unspent pool to pending on one attribute, and refuses if the
        /// pool is smaller than num. Example: 3 unspent with AddAttri(Strength, 2) leaves 1 unspent
        /// and 2 pending on Strength.
        /// </summary>
        public void AddAttri(FLAttri attri, int num = 1)
        {
            if ((int)leftAttribute < num)
            {
                return;
            }
            unSavedAttriNum = unSavedAttriNum + num;
            unSavedAttri.AddAttriValue(attri, num);
            leftAttribute = leftAttribute - num;
            Singleton<MessageManager>.Instance.CastEvent("Data", "AddAttri");
        }

        /// <summary>
        /// Reverses AddAttri. It subtracts num from the attribute's pending value and returns the
        /// points to the unspent pool, provided at least num points are pending in total.
        /// </summary>
        public void MinusAttri(FLAttri attri, int num = 1)
        {
            if ((int)unSavedAttriNum < num)
            {
                return;
            }
            unSavedAttriNum = unSavedAttriNum - num;
            unSavedAttri.AddAttriValue(attri, -num);
            leftAttribute = leftAttribute + num;
            Singleton<MessageManager>.Instance.CastEvent("Data", "MinusAttri");
        }

        /// <summary>
        /// Runs the full stat sum, then multiplies HP and both attack stats by the guild technology
        /// bonuses, then pushes the totals to the server. Example: an HP bonus value of 0.1 turns
        /// 2000 HP into 2200. UpdateUniversalData alone skips both the guild bonuses and the server
        /// save.
        /// </summary>
        public virtual void UpdateFinalAttribute()
        {
            UpdateUniversalData();
            finalAttribute.HP = (float)finalAttribute.HP * (1 + Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.HPbonusValue);
            finalAttribute.PhyAttack = (float)finalAttribute.PhyAttack * (1 + Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.DMGbonusValue);
            finalAttribute.MagAttack = (float)finalAttribute.MagAttack * (1 + Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.TechInfo.DMGbonusValue);
            Singleton<ServerDataManager>.Instance.SaveHeroTotalAttri();
        }

        /// <summary>
        /// Builds the final stats from scratch on each call. Base growth and allocated points are
        /// converted to second-level stats for this HeroType, then worn equipment, jewels, refine,
        /// artifacts, occupied pet slots and totems are added. finalFLAttribute sums only base,
        /// allocated, equipment color attributes and jewels. Attack speed is derived last, from the
        /// summed AttackSpeed.
        /// </summary>
        public void UpdateUniversalData()
        {
            finalAttribute = BaseFLAttribute.GetSLAttri(HeroType);
            finalFLAttribute = BaseFLAttribute;

            finalAttribute += userBaseFLAttribute.GetSLAttri(HeroType);
            finalFLAttribute += userBaseFLAttribute;

            foreach (EquipInfo equip in EquipedList.Values)
            {
                if (equip != null)
                {
                    finalAttribute += equip.FinalAttribute;
                    finalFLAttribute += equip.ColorAttribute;
                }
            }

            // The jewel attributes are converted with User.Me.CurHero's HeroType, not this
            // instance's HeroType.
            finalAttribute += Singleton<JewelManager>.Instance.GetJewelAttribute(MyJewelList).GetSLAttri(User.Me.CurHero.HeroType);
            finalFLAttribute += Singleton<JewelManager>.Instance.GetJewelAttribute(MyJewelList);

            foreach (RefineInfo refInfo in PosRefineData.Values)
            {
                finalAttribute += refInfo.GetCurFinalRefineAttri(HeroType);
            }

            foreach (ArtifactInfo artifact in ArtifactList)
            {
                finalAttribute += artifact.GetFinalAttribute();
            }

            foreach (KeyValuePair<int, PetInfo> kv in Singleton<PetManager>.Instance.CurrentPetSlot)
            {
                if (kv.Value != null)
                {
                    finalAttribute += kv.Value.GetAttribute();
                }
            }

            foreach (TotemInfo totemInfo in MyTotemInfo)
            {
                finalAttribute += totemInfo.GetCurBonusAttri();
            }

            // Example: a summed AttackSpeed of 0.5 gives 1.3333334 × 1.5 = 2.0, so AttackInterval
            // becomes 0.5.
            attackSpeed = 1.3333334f * (1 + finalAttribute.AttackSpeed);

        }

        /// <summary>
        /// Adds up the bonus fraction for one stat across every worn fashion piece that lists that
        /// stat. It returns 0 when none does.
        /// </summary>
        public float GetFashionBonus(SLAttri attriType)
        {
            float num = 0;
            foreach (FashionInfo fashion in BodyFashionList.Values)
            {
                if (fashion != null && fashion.BonusDic.ContainsKey(attriType))
                {
                    num += fashion.BonusDic[attriType];
                }
            }
            return num;
        }

        /// <summary>
        /// Drops all confirmed allocations and refunds the full pool: 5 points per level gained
        /// plus 100 per reborn level. Example: level 11 at reborn level 2 gives 10 × 5 + 200 = 250.
        /// </summary>
        public void ResetUserAttri()
        {
            userBaseFLAttribute.Clear();
            leftAttribute = (int)(CurLevel - 1) * 5 + (int)Singleton<UpgradeManager>.Instance.ReBornLevel * 100;
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Attri");
            Singleton<MessageManager>.Instance.CastEvent("Data", "ResetUserAttri");
            SaveAttriData();
        }

        /// <summary>
        /// Calls UpdateFinalAttribute first, which also sends a server save, then totals only the
        /// base growth and allocated first-level attributes. Equipment and jewels are left out of
        /// this total.
        /// </summary>
        public int GetFLAttriNum()
        {
            UpdateFinalAttribute();

            FLAttribute flAttri = BaseFLAttribute + UserBaseFLAttribute;
            float totalNum = flAttri.CountTotal();

            return (int)totalNum;
        }


        /// <summary>
        /// Adds the experience, then keeps levelling while the current requirement is met. Each
        /// level subtracts its own requirement, adds 5 attribute points and fires "LevelUp" with
        /// the old and new level. Example: requirements 100 at level 1 and 200 at level 2, with 90
        /// experience plus 250 gained, end at level 3 holding 40.
        /// </summary>
        public void AddExp(float exp)
        {
            int tempPreLevel = (int)CurLevel;
            CurExp = CurExp + exp;
            bool stillLevelUp = CurExp >= Singleton<CommonData>.Instance.LevelUpDic[(int)CurLevel];

            while (CurExp >= Singleton<CommonData>.Instance.LevelUpDic[(int)CurLevel])
            {
                // At or above MaxLevel, experience is clamped to requirement − 1 and no further
                // level is granted. This is the state ReachCurMaxLevel detects.
                if ((int)CurLevel >= Singleton<CommonData>.Instance.MaxLevel && CurExp >= Singleton<CommonData>.Instance.LevelUpDic[(int)CurLevel])
                {
                    CurExp = Singleton<CommonData>.Instance.LevelUpDic[(int)CurLevel] - 1;
                    stillLevelUp = false;
                    break;
                }
                CurExp = CurExp - Singleton<CommonData>.Instance.LevelUpDic[(int)CurLevel];
                CurLevel += 1;
                leftAttribute = (int)leftAttribute + 5;
                Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Attri");
                Singleton<MessageManager>.Instance.CastEvent("Data", (int)CurLevel - 1, CurLevel, "LevelUp");
            }

            // stillLevelUp is set before the loop and cleared when the cap is hit. The level
            // report runs only when at least one level was gained without reaching the cap. It
            // reports the level plus RebornAsMaxLevel to the analytics manager.
            if (stillLevelUp)
            {
                DataAnalysisManager.SharedInstance.SetLevel((int)CurLevel  + Singleton<UpgradeManager>.Instance.RebornAsMaxLevel);
                Singleton<MessageManager>.Instance.CastEvent("activityValueChange", "LEVEL_UP");
                TWLogManager.LogTWLevelUp(tempPreLevel, (int)CurLevel);
            }

            SaveCommonData();
            Singleton<MessageManager>.Instance.CastEvent("Data", null, CurExp, "GainExp");
        }

        /// <summary>
        /// The cost is indexed by the current capacity before it grows, and each enlargement adds
        /// 10 slots. Example: at 50 capacity the cost is EnlargeBagCost[50], and capacity becomes
        /// 60. The Diamond setter handles its own event and save.
        /// </summary>
        public void EnlargeBagCap()
        {
            Diamond -= Singleton<CommonData>.Instance.EnlargeBagCost[(int)BagCapacity];
            IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.Diamond, Singleton<CommonData>.Instance.EnlargeBagCost[(int)BagCapacity], (int)User.Me.CurHero.Diamond, IxviVexDataLog.ConsumeChangeType.EnlargeBag, "0");
            BagCapacity = (int)BagCapacity + 10;
            Singleton<MessageManager>.Instance.CastEvent("Data", "EnlargeBagCap");
        }

        string heroUUID;

        public string HeroUUID { get { return heroUUID; } set { heroUUID = value; } }

        /// <summary>
        /// Used as the prefix for the keys this class writes directly to PlayerPrefs, such as the
        /// item and forge-cost strings.
        /// </summary>
        public string BaseKey { get { return HeroUUID; } }

        /// <summary>
        /// Sets the starting common values by writing fields directly, so no currency events fire
        /// and nothing is saved. The starting bag capacity is 50 and the starting stage and level
        /// are 1.
        /// </summary>
        public void InitCommonData()
        {
            IsAutoSkill = false;
            BagCapacity = 50;
            curMaxStage = 1;
            leftAttribute = 0;
            CurLevel = 1;
            CurExp = 0;
            gold = 0;
            meltValue = 0;
            currentHonour = 0;
            totalHonour = 0;
            unSavedAttriNum = 0;
        }
        /// <summary>
        /// Builds the common block from the masked fields, writes it locally and to the server, and
        /// returns it. Every currency setter calls this method, so each currency change results in
        /// a full common save.
        /// </summary>
        public HeroCommonSaveData SaveCommonData()
        {
            HeroCommonSaveData commonSaveData = new HeroCommonSaveData();
            commonSaveData.BagCapacity = (int)BagCapacity;
            commonSaveData.CurMaxStage = (int)CurMaxStage;
            commonSaveData.CurLevel = (int)CurLevel;
            commonSaveData.CurExp = (float)CurExp;
            commonSaveData.Gold = (float)gold;
            commonSaveData.FriendCoin = (int)friendCoin;
            commonSaveData.MeltValue = (int)meltValue;
            commonSaveData.CurrentHonour = (int)currentHonour;
            commonSaveData.TotalHonour = (int)totalHonour;
            commonSaveData.Diamond = (int)diamond;
            commonSaveData.StageChestGetData = StageChestGetList;
            // Pending points are saved as unspent, so an unconfirmed allocation reloads as free
            // points.
            commonSaveData.LeftAttribute = (int)leftAttribute + (int)unSavedAttriNum;
            LocalSaveDataManager.Instance.SaveHeroData("_CommonSaveData", commonSaveData);
            Singleton<ServerDataManager>.Instance.SaveHeroCommonData(commonSaveData);
            return commonSaveData;
        }

        /// <summary>
        /// Writes fields directly instead of going through the setters. Loading therefore fires no
        /// events and does not save back. A missing stage-chest list becomes an empty list.
        /// </summary>
        public void LoadCommonData()
        {
            HeroCommonSaveData commonSaveData = LocalSaveDataManager.Instance.LoadHeroData<HeroCommonSaveData>("_CommonSaveData");
            BagCapacity = commonSaveData.BagCapacity;
            curMaxStage = commonSaveData.CurMaxStage;
            CurLevel = commonSaveData.CurLevel;
            CurExp = commonSaveData.CurExp;
            gold = commonSaveData.Gold;
            friendCoin = commonSaveData.FriendCoin;
            meltValue = commonSaveData.MeltValue;
            currentHonour = commonSaveData.CurrentHonour;
            totalHonour = commonSaveData.TotalHonour;
            diamond = commonSaveData.Diamond;
            leftAttribute = commonSaveData.LeftAttribute;
            StageChestGetList = commonSaveData.StageChestGetData == null ? new List<int>() : commonSaveData.StageChestGetData;
        }

        public void InitGeniusData()
        {
        }
        /// <summary>
        /// Saves four lists under separate keys: owned genius state, occupied slots as (slot,
        /// genius id) pairs, fragment counts per genius, and chest genius entries. The same four
        /// lists then go to the server in one call.
        /// </summary>
        public void SaveGeniusData()
        {
            List<GeniusSaveData> geSaveDataList = new List<GeniusSaveData>();
            foreach (GeniusInfo geInfo in GeniusList)
            {
                geSaveDataList.Add(geInfo.GetSaveData());
            }

            List<GeniusSlotSaveData> gsDataList = new List<GeniusSlotSaveData>();

            foreach (KeyValuePair<int, GeniusInfo> pair in GeniusSlotInfo)
            {
                if (pair.Value != null)
                {
                    gsDataList.Add(new GeniusSlotSaveData(pair.Key, pair.Value.Id));
                }
            }

            List<GeniusFragSaveData> gfDataList = new List<GeniusFragSaveData>();
            foreach (KeyValuePair<ObscuredInt, ObscuredInt> pair in GeniusFragList)
            {
                gfDataList.Add(new GeniusFragSaveData(pair.Key, pair.Value));
            }

            List<ChestGenuisInfo> cgDataList = new List<ChestGenuisInfo>();
            foreach (ChestGenuisInfo cgInfo in ChestGeniusList)
            {
                cgDataList.Add(cgInfo);
            }

            LocalSaveDataManager.Instance.SaveHeroData("_GeniusSaveData", geSaveDataList);
            LocalSaveDataManager.Instance.SaveHeroData("_GeniusSlotSaveData", gsDataList);
            LocalSaveDataManager.Instance.SaveHeroData("_GeniusFragSaveData", gfDataList);
            LocalSaveDataManager.Instance.SaveHeroData("_GeniusChestSaveData", cgDataList);
            Singleton<ServerDataManager>.Instance.SaveHeroGeniusData(geSaveDataList, gsDataList, gfDataList, cgDataList);
        }

        public void LoadGeniusData()
        {
            List<GeniusSaveData> geSaveDataList = LocalSaveDataManager.Instance.LoadHeroDataList<GeniusSaveData>("_GeniusSaveData");
            List<GeniusSlotSaveData> gsDataList = LocalSaveDataManager.Instance.LoadHeroDataList<GeniusSlotSaveData>("_GeniusSlotSaveData");
            List<GeniusFragSaveData> gfDataList = LocalSaveDataManager.Instance.LoadHeroDataList<GeniusFragSaveData>("_GeniusFragSaveData");
            List<ChestGenuisInfo> cgDataList = LocalSaveDataManager.Instance.LoadHeroDataList<ChestGenuisInfo>("_GeniusChestSaveData");
            LoadGeniusData(geSaveDataList, gsDataList, gfDataList, cgDataList);
        }

        /// <summary>
        /// Rebuilds GeniusList from saved data, so earlier GeniusInfo instances are dropped. Null
        /// or empty lists leave their part at its cleared or seeded state. Slot and fragment
        /// entries overwrite only the keys they name.
        /// </summary>
        public void LoadGeniusData(List<GeniusSaveData> geSaveDataList, List<GeniusSlotSaveData> gsDataList, List<GeniusFragSaveData> gfDataList, List<ChestGenuisInfo> cgDataList)
        {
            GeniusList.Clear();
            if (geSaveDataList != null && geSaveDataList.Count > 0)
            {
                foreach (GeniusSaveData geSaveData in geSaveDataList)
                {
                    GeniusList.Add(new GeniusInfo(geSaveData));
                }
            }
            if (gsDataList != null && gsDataList.Count > 0)
            {
                foreach (GeniusSlotSaveData gsData in gsDataList)
                {
                    // Slots are resolved by genius Id among the entries just loaded. A saved id
                    // with no matching entry leaves null in that slot.
                    GeniusSlotInfo[gsData.SlotID] = GeniusList.Find(g => g.Id == gsData.GeniusID);
                }
            }

            if (gfDataList != null && gfDataList.Count > 0)
            {
                foreach (GeniusFragSaveData gfData in gfDataList)
                {
                    GeniusFragList[gfData.GeniusID] = gfData.CurNum;
                }
            }
            ChestGeniusList.Clear();
            if (cgDataList != null && cgDataList.Count > 0)
            {
                foreach (ChestGenuisInfo cgData in cgDataList)
                {
                    ChestGeniusList.Add(cgData);
                }
            }
        }

        public void InitEquipData()
        {
        }

        /// <summary>
        /// Builds the same three equipment lists and forge-cost string as the parameterless
        /// overload and writes them locally. It returns them through the out parameters instead of
        /// sending them to the server.
        /// </summary>
        public void SaveEquipData(out List<EquipSaveData> epBagSaveData, out List<EquipSaveData> epWearSaveData, out List<EquipSaveData> forgeEquipData, out string forgeCost)
        {
            List<EquipSaveData> tempBagEquipList = new List<EquipSaveData>();
            foreach (EquipInfo epInfo in BagEquipList)
            {
                tempBagEquipList.Add(epInfo.GetSaveData());
            }

            epBagSaveData = tempBagEquipList;

            List<EquipSaveData> tempWearEquipList = new List<EquipSaveData>();
            foreach (EquipInfo epInfo in EquipedList.Values)
            {
                if (epInfo != null)
                {
                    tempWearEquipList.Add(epInfo.GetSaveData());
                }
            }

            epWearSaveData = tempWearEquipList;

            List<EquipSaveData> tempMakeList = new List<EquipSaveData>();
            foreach (EquipInfo epInfo in MakeEquipList.Values)
            {
                if (epInfo != null)
                {
                    tempMakeList.Add(epInfo.GetSaveData());
                }
            }

            // The forge costs are written as "cost1,cost2,cost3", for example "120,0,45".
            // LoadEquipData splits this string on commas. MakeEquipMeltCost needs keys 1 to 3
            // here.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append((int)MakeEquipMeltCost[1]);
            stringBuilder.Append(",");
            stringBuilder.Append((int)MakeEquipMeltCost[2]);
            stringBuilder.Append(",");
            stringBuilder.Append((int)MakeEquipMeltCost[3]);

            LocalSaveDataManager.Instance.SaveHeroData("_BagEquipSaveData", tempBagEquipList);
            LocalSaveDataManager.Instance.SaveHeroData("_WearEquipSaveData", tempWearEquipList);
            LocalSaveDataManager.Instance.SaveHeroData("_ForgeEquipSaveData", tempMakeList);
            PlayerPrefs.SetString(BaseKey + "_ForgeEquipCostSaveData", stringBuilder.ToString());

            forgeEquipData = tempMakeList;
            forgeCost = stringBuilder.ToString();
        }

        /// <summary>
        /// Saves the bag, the worn items (empty slots skipped) and the occupied forge slots under
        /// their keys, plus the forge-cost string in PlayerPrefs. It then sends all four to the
        /// server.
        /// </summary>
        public void SaveEquipData()
        {
            List<EquipSaveData> tempEquipList = new List<EquipSaveData>();
            foreach (EquipInfo equip in BagEquipList)
            {
                tempEquipList.Add(equip.GetSaveData());
            }

            List<EquipSaveData> weaveequiplist = new List<EquipSaveData>();
            foreach (EquipInfo equip in EquipedList.Values)
            {
                if (equip != null)
                {
                    weaveequiplist.Add(equip.GetSaveData());
                }
            }

            List<EquipSaveData> tempMakeEquipList = new List<EquipSaveData>();
            foreach (EquipInfo equip in MakeEquipList.Values)
            {
                if (equip != null)
                {
                    tempMakeEquipList.Add(equip.GetSaveData());
                }
            }

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append((int)MakeEquipMeltCost[1]);
            stringBuilder.Append(",");
            stringBuilder.Append((int)MakeEquipMeltCost[2]);
            stringBuilder.Append(",");
            stringBuilder.Append((int)MakeEquipMeltCost[3]);

            LocalSaveDataManager.Instance.SaveHeroData("_BagEquipSaveData", tempEquipList);
            LocalSaveDataManager.Instance.SaveHeroData("_WearEquipSaveData", weaveequiplist);
            LocalSaveDataManager.Instance.SaveHeroData("_ForgeEquipSaveData", tempMakeEquipList);
            PlayerPrefs.SetString(BaseKey + "_ForgeEquipCostSaveData", stringBuilder.ToString());
            Singleton<ServerDataManager>.Instance.SaveHeroEquipData(tempEquipList, weaveequiplist, tempMakeEquipList, stringBuilder.ToString());
        }

        public void LoadEquipData()
        {
            List<EquipSaveData> tempBagEquipList = LocalSaveDataManager.Instance.LoadHeroDataList<EquipSaveData>("_BagEquipSaveData");
            List<EquipSaveData> tempWearEquipList = LocalSaveDataManager.Instance.LoadHeroDataList<EquipSaveData>("_WearEquipSaveData");
            List<EquipSaveData> tempMakeEquipList = LocalSaveDataManager.Instance.LoadHeroDataList<EquipSaveData>("_ForgeEquipSaveData");
            string stringBuilderStr = PlayerPrefs.GetString(BaseKey + "_ForgeEquipCostSaveData");

            LoadEquipData(tempBagEquipList, tempWearEquipList, tempMakeEquipList, stringBuilderStr);
        }

        /// <summary>
        /// Rebuilds the bag from saved data. Worn items are written into EquipedList by their own
        /// EquipPosition, and positions absent from the save keep whatever they held. New EquipInfo
        /// instances are bound to User.Me.CurHero.
        /// </summary>
        public void LoadEquipData(List<EquipSaveData> epBagSaveDataList, List<EquipSaveData> epWearSaveDataList, List<EquipSaveData> forgeEquipDataList, string forgeCostData)
        {
            BagEquipList.Clear();
            if (epBagSaveDataList != null && epBagSaveDataList.Count > 0)
            {
                foreach (EquipSaveData epSaveData in epBagSaveDataList)
                {
                    BagEquipList.Add(new EquipInfo(epSaveData, User.Me.CurHero));
                }
            }

            if (epWearSaveDataList != null && epWearSaveDataList.Count > 0)
            {
                foreach (EquipSaveData epSaveData in epWearSaveDataList)
                {
                    EquipInfo info = new EquipInfo(epSaveData, User.Me.CurHero);
                    EquipedList[info.EquipPosition] = info;
                }
            }

            if (forgeEquipDataList != null && forgeEquipDataList.Count > 0)
            {
                // Forge items are placed into slots 1, 2, 3 in list order. The save skips empty
                // forge slots, so the slots come back compacted. Example: with slot 2 empty when
                // saved, the slot-3 item loads into slot 2.
                int i = 1;
                foreach (EquipSaveData epSaveData in forgeEquipDataList)
                {
                    EquipInfo info = new EquipInfo(epSaveData, User.Me.CurHero);
                    MakeEquipList[i] = info;
                    i++;
                }
            }

            // Reads at most three comma-separated costs into keys 1 to 3. Example: "120,0,45" sets
            // the three costs to 120, 0 and 45. A part that is not an integer makes int.Parse
            // throw.
            string[] forgeCostList = forgeCostData.Split(',');
            for (int i = 0; i < forgeCostList.Length && i < 3; i++)
            {
                MakeEquipMeltCost[i + 1] = int.Parse(forgeCostList[i]);
            }
        }

        public void SaveFashionData()
        {
            List<FashionSaveData> bagFaDataList = new List<FashionSaveData>();
            foreach (FashionInfo faInfo in BagFashionList)
            {
                bagFaDataList.Add(faInfo.GetSaveData());
            }
            List<FashionSaveData> wearFaDataList = new List<FashionSaveData>();
            foreach (FashionInfo faInfo in BodyFashionList.Values)
            {
                if (faInfo != null)
                {
                    wearFaDataList.Add(faInfo.GetSaveData());
                }
            }

            LocalSaveDataManager.Instance.SaveHeroData("_BagFashionSaveData", bagFaDataList);
            LocalSaveDataManager.Instance.SaveHeroData("_WearFashionSaveData", wearFaDataList);
            Singleton<ServerDataManager>.Instance.SaveHeroFashionData(bagFaDataList, wearFaDataList);
        }

        public void LoadFashionData()
        {
            List<FashionSaveData> bagFaDataList = LocalSaveDataManager.Instance.LoadHeroDataList<FashionSaveData>("_BagFashionSaveData");
            List<FashionSaveData> wearFaDataList = LocalSaveDataManager.Instance.LoadHeroDataList<FashionSaveData>("_WearFashionSaveData");
            LoadFashionData(bagFaDataList, wearFaDataList);
        }

        /// <summary>
        /// Rebuilds the fashion bag from FashionManager copies looked up by id. Worn pieces are
        /// placed by their own FaPosition, and positions absent from the save keep their current
        /// value.
        /// </summary>
        public void LoadFashionData(List<FashionSaveData> bagFashionSaveDataList, List<FashionSaveData> faWearSaveDataList)
        {
            BagFashionList.Clear();
            if (bagFashionSaveDataList != null && bagFashionSaveDataList.Count > 0)
            {
                foreach (FashionSaveData bagFaData in bagFashionSaveDataList)
                {
                    BagFashionList.Add(Singleton<FashionManager>.Instance.GetFashionCopy(bagFaData.FashionId));
                }
            }
            if (faWearSaveDataList != null && faWearSaveDataList.Count > 0)
            {
                foreach (FashionSaveData faData in faWearSaveDataList)
                {
                    FashionInfo faInfo = Singleton<FashionManager>.Instance.GetFashionCopy(faData.FashionId);
                    BodyFashionList[faInfo.FaPosition] = faInfo;
                }
            }
        }

        /// <summary>
        /// Takes the first three skills configured for this HeroType, gains copies of them, and
        /// equips them into slots 1 to 3. The configured list needs at least three entries. Each
        /// GainSkill and EquipSkill call saves skill data.
        /// </summary>
        public void InitSkillData()
        {
            List<SkillInfo> list = Singleton<SkillManager>.Instance.GetHeroAllSkillList(HeroType);

            SkillInfo skill1 = list[0].GetCopy();
            GainSkill(skill1);
            EquipSkill(1, skill1);
            SkillInfo skill2 = list[1].GetCopy();
            GainSkill(skill2);
            EquipSkill(2, skill2);
            SkillInfo skill3 = list[2].GetCopy();
            GainSkill(skill3);
            EquipSkill(3, skill3);
        }

        /// <summary>
        /// Saves the same skill and slot lists as the parameterless overload locally, and returns
        /// them through the out parameters instead of sending them to the server.
        /// </summary>
        public void SaveSkillData(out List<SkillSaveData> outSkillSaveData, out List<SkillSlotSaveData> outssDataList)
        {
            List<SkillSaveData> skillSaveDataList = new List<SkillSaveData>();
            foreach (SkillInfo skillInfo in SkillList)
            {
                skillSaveDataList.Add(skillInfo.GetSaveData());
            }

            List<SkillSlotSaveData> ssDataList = new List<SkillSlotSaveData>();

            foreach (KeyValuePair<int, SkillInfo> pair in SkillSlotInfo)
            {
                if (pair.Value != null)
                {
                    ssDataList.Add(new SkillSlotSaveData(pair.Key, pair.Value.Id));
                }
            }

            LocalSaveDataManager.Instance.SaveHeroData("_SkillSaveData", skillSaveDataList);
            LocalSaveDataManager.Instance.SaveHeroData("_SkillSlotSaveData", ssDataList);

            outSkillSaveData = skillSaveDataList;
            outssDataList = ssDataList;
        }

        public void SaveSkillData()
        {
            List<SkillSaveData> skillSaveDataList = new List<SkillSaveData>();
            foreach (SkillInfo skillInfo in SkillList)
            {
                skillSaveDataList.Add(skillInfo.GetSaveData());
            }

            List<SkillSlotSaveData> ssDataList = new List<SkillSlotSaveData>();

            foreach (KeyValuePair<int, SkillInfo> pair in SkillSlotInfo)
            {
                if (pair.Value != null)
                {
                    ssDataList.Add(new SkillSlotSaveData(pair.Key, pair.Value.Id));
                }
            }

            LocalSaveDataManager.Instance.SaveHeroData("_SkillSaveData", skillSaveDataList);
            LocalSaveDataManager.Instance.SaveHeroData("_SkillSlotSaveData", ssDataList);
            Singleton<ServerDataManager>.Instance.SaveHeroSkillData(skillSaveDataList, ssDataList);
        }


        public void LoadSkillData()
        {
            List<SkillSaveData> skillSaveDataList = LocalSaveDataManager.Instance.LoadHeroDataList<SkillSaveData>("_SkillSaveData");
            List<SkillSlotSaveData> ssDataList = LocalSaveDataManager.Instance.LoadHeroDataList<SkillSlotSaveData>("_SkillSlotSaveData");
            LoadSkillData(skillSaveDataList, ssDataList);
        }

        /// <summary>
        /// Rebuilds SkillList from saved data, then assigns each saved slot the skill with the
        /// matching Id and calls Select on it, so the skill records its own slot.
        /// </summary>
        public void LoadSkillData(List<SkillSaveData> skillSaveDataList, List<SkillSlotSaveData> ssDataList)
        {
            SkillList.Clear();
            if (skillSaveDataList != null && skillSaveDataList.Count > 0)
            {
                foreach (SkillSaveData skData in skillSaveDataList)
                {
                    SkillInfo skillInfo = new SkillInfo(skData);
                    SkillList.Add(skillInfo);
                }
            }
            if (ssDataList != null && ssDataList.Count > 0)
            {
                foreach (SkillSlotSaveData ssData in ssDataList)
                {
                    SkillInfo skill = SkillList.Find(s => s.Id == ssData.SkillID);
                    SkillSlotInfo[ssData.SlotID] = skill;
                    skill.Select(ssData.SlotID);
                }
            }
        }

        public void InitRefineData()
        {
        }

        /// <summary>
        /// Each position is stored by its EquipPos name so LoadRefineData can parse it back with
        /// Enum.Parse. Only level and rank are kept.
        /// </summary>
        public void SaveRefineData()
        {
            List<RefineAttriSaveData> rDataList = new List<RefineAttriSaveData>();
            foreach (RefineInfo refInfo in PosRefineData.Values)
            {
                RefineAttriSaveData rData = new RefineAttriSaveData();
                rData.Position = refInfo.EquipPosition.ToString();
                rData.CurrentLevel = refInfo.CurLevel;
                rData.CurrentRank = refInfo.CurRank;
                rDataList.Add(rData);
            }

            LocalSaveDataManager.Instance.SaveHeroData("_RefineSaveData", rDataList);
            Singleton<ServerDataManager>.Instance.SaveHeroRefineData();
        }

        /// <summary>
        /// Clears PosRefineData before reading, so afterwards only the saved positions have
        /// entries.
        /// </summary>
        public void LoadRefineData()
        {
            PosRefineData.Clear();

            List<RefineAttriSaveData> rDataList = LocalSaveDataManager.Instance.LoadHeroDataList<RefineAttriSaveData>("_RefineSaveData");
            if (rDataList != null && rDataList.Count > 0)
            {
                foreach (RefineAttriSaveData rData in rDataList)
                {
                    EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos), rData.Position);
                    PosRefineData.Add(pos, new RefineInfo(rData));
                }
            }
        }

        public void InitItemData()
        {

        }

        /// <summary>
        /// Serialises every item count as "id#count" pairs joined by commas, for example "1#5,2#0".
        /// The final comma is trimmed. The string is stored in PlayerPrefs and returned, not sent
        /// to the server.
        /// </summary>
        public void SaveItemData(out string outSaveData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<ItemInfo, ObscuredInt> pair in ItemInfoList)
            {
                stringBuilder.Append(pair.Key.ID);
                stringBuilder.Append("#");
                stringBuilder.Append((int)pair.Value);
                stringBuilder.Append(",");
            }
            string itemDataStr = stringBuilder.ToString();
            itemDataStr = itemDataStr.Substring(0, itemDataStr.Length - 1);
            PlayerPrefs.SetString(BaseKey + "_ItemSaveData", itemDataStr);
            outSaveData = itemDataStr;
        }

        /// <summary>
        /// Writes the same "id#count" string as the overload above and also sends it to the server.
        /// </summary>
        public void SaveItemData()
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<ItemInfo, ObscuredInt> pair in ItemInfoList)
            {
                stringBuilder.Append(pair.Key.ID);
                stringBuilder.Append("#");
                stringBuilder.Append((int)pair.Value);
                stringBuilder.Append(",");
            }
            string itemDataStr = stringBuilder.ToString();
            itemDataStr = itemDataStr.Substring(0, itemDataStr.Length - 1);
            PlayerPrefs.SetString(BaseKey + "_ItemSaveData", itemDataStr);
            Singleton<ServerDataManager>.Instance.SaveHeroItemData(itemDataStr);
        }

        /// <summary>
        /// Parses the "id#count" pairs back into counts and keeps ResourceRecord in step. Each id
        /// is resolved through AllItemDic to the instance ItemInfoList is keyed by. Items missing
        /// from the string keep their current count.
        /// </summary>
        public void LoadItemData()
        {
            if (PlayerPrefs.HasKey(BaseKey + "_ItemSaveData"))
            {
                string itemData = PlayerPrefs.GetString(BaseKey + "_ItemSaveData");
                string[] items = itemData.Split(',');

                for (int i = 0; i < items.Length; i++)
                {
                    string[] strList = items[i].Split('#');
                    int itemId = int.Parse(strList[0]);
                    int itemNum = int.Parse(strList[1]);
                    ItemInfoList[Singleton<ItemManager>.Instance.AllItemDic[itemId]] = itemNum;
                    ResourceRecord.SetValue("Item_" + itemId, itemNum);
                }
            }
        }

        public void InitAttriData()
        {
        }

        /// <summary>
        /// Stores the six allocated attributes and the combined unspent and pending points locally,
        /// and returns the data through the out parameter.
        /// </summary>
        public void SaveAttriData(out UserAttriSaveData outSaveData)
        {
            UserAttriSaveData attriSaveData = new UserAttriSaveData();
            attriSaveData.Strength = userBaseFLAttribute.Strength;
            attriSaveData.Spirit = userBaseFLAttribute.Spirit;
            attriSaveData.Intelligence = userBaseFLAttribute.Intelligence;
            attriSaveData.Agility = userBaseFLAttribute.Agility;
            attriSaveData.Stamina = userBaseFLAttribute.Stamina;
            attriSaveData.Luck = userBaseFLAttribute.Luck;
            attriSaveData.LeftAttri = (int)leftAttribute + (int)unSavedAttriNum;
            LocalSaveDataManager.Instance.SaveHeroData("_UserAttriSaveData", attriSaveData);
            outSaveData = attriSaveData;
        }

        /// <summary>
        /// Writes the same data as the overload above, also sends the allocated attributes to the
        /// server, and then runs SaveCommonData, because the common block carries the same point
        /// total.
        /// </summary>
        public void SaveAttriData()
        {
            UserAttriSaveData attriSaveData = new UserAttriSaveData();
            attriSaveData.Strength = userBaseFLAttribute.Strength;
            attriSaveData.Spirit = userBaseFLAttribute.Spirit;
            attriSaveData.Intelligence = userBaseFLAttribute.Intelligence;
            attriSaveData.Agility = userBaseFLAttribute.Agility;
            attriSaveData.Stamina = userBaseFLAttribute.Stamina;
            attriSaveData.Luck = userBaseFLAttribute.Luck;
            attriSaveData.LeftAttri = (int)leftAttribute + (int)unSavedAttriNum;
            LocalSaveDataManager.Instance.SaveHeroData("_UserAttriSaveData", attriSaveData);
            Singleton<ServerDataManager>.Instance.SaveHeroAttriData(userBaseFLAttribute);
            SaveCommonData();
        }

        /// <summary>
        /// A saved LeftAttri of −1 leaves leftAttribute unchanged. In LoadHeroData that means the
        /// value LoadCommonData just loaded is kept.
        /// </summary>
        public void LoadAttriData()
        {
            UserAttriSaveData attriSaveData = LocalSaveDataManager.Instance.LoadHeroData<UserAttriSaveData>("_UserAttriSaveData");
            userBaseFLAttribute.Strength = attriSaveData.Strength;
            userBaseFLAttribute.Spirit = attriSaveData.Spirit;
            userBaseFLAttribute.Intelligence = attriSaveData.Intelligence;
            userBaseFLAttribute.Agility = attriSaveData.Agility;
            userBaseFLAttribute.Stamina = attriSaveData.Stamina;
            userBaseFLAttribute.Luck = attriSaveData.Luck;
            if (attriSaveData.LeftAttri != -1)
            {
                leftAttribute = attriSaveData.LeftAttri;
            }
        }

        public void InitArtifactData()
        {
        }

        /// <summary>
        /// Saves each owned artifact's state locally and to the server. Artifacts are rebuilt from
        /// this data by LoadArtifactData and LoadServerData.
        /// </summary>
        public void SaveArtifactData()
        {
            List<ArtifactSaveData> arData = new List<ArtifactSaveData>();
            foreach (ArtifactInfo artInfo in ArtifactList)
            {
                arData.Add(artInfo.GetSaveData());
            }

            LocalSaveDataManager.Instance.SaveHeroData("_ArtifactSaveData", arData);
            Singleton<ServerDataManager>.Instance.SaveHeroArtifactData(arData);
        }

        public void LoadArtifactData()
        {
            ArtifactList.Clear();

            List<ArtifactSaveData> arData = LocalSaveDataManager.Instance.LoadHeroDataList<ArtifactSaveData>("_ArtifactSaveData");
            if (arData != null && arData.Count > 0)
            {
                foreach (ArtifactSaveData arSaveData in arData)
                {
                    ArtifactList.Add(new ArtifactInfo(arSaveData));
                }
            }
        }

        public void InitDungeonData()
        {
        }

        /// <summary>
        /// Saves every dungeon entry, including ones still at their seeded value of 1.
        /// </summary>
        public void SaveDungeonData()
        {
            List<DungeonSaveData> dunDataList = new List<DungeonSaveData>();

            foreach (KeyValuePair<int, int> pair in DungeonPassList)
            {
                DungeonSaveData dparam = new DungeonSaveData();
                dparam.DungeonId = pair.Key;
                dparam.PassStageId = pair.Value;
                dunDataList.Add(dparam);
            }

            LocalSaveDataManager.Instance.SaveHeroData("_DungeonSaveData", dunDataList);
            Singleton<ServerDataManager>.Instance.SaveHeroDungeonData(dunDataList);
        }

        /// <summary>
        /// Overwrites the pass stage only for dungeons named in the save, and the rest keep their
        /// seeded 1. The loaded list is used without a null check.
        /// </summary>
        public void LoadDungeonData()
        {
            List<DungeonSaveData> dunDataList = LocalSaveDataManager.Instance.LoadHeroDataList<DungeonSaveData>("_DungeonSaveData");
            dunDataList.ForEach(delegate (DungeonSaveData duSaveData)
            {
                DungeonPassList[duSaveData.DungeonId] = duSaveData.PassStageId;
            });
        }

        public List<int> StageChestGetList = new List<int>();

        public bool IsAutoSkill;

        /// <summary>
        /// Of these steps, InitSkillData and InitCommonData do work: starting skills, then starting
        /// common values. The other Init methods have empty bodies.
        /// </summary>
        public void InitHeroData()
        {
            InitAttriData();
            InitGeniusData();
            InitEquipData();
            InitSkillData();
            InitRefineData();
            InitArtifactData();
            InitCommonData();
            InitItemData();
        }
        /// <summary>
        /// Writes every data slice. SaveAttriData already calls SaveCommonData, so the common block
        /// is written twice in one run.
        /// </summary>
        public void SaveHeroData()
        {
            SaveAttriData();
            SaveGeniusData();
            SaveEquipData();
            SaveSkillData();
            SaveRefineData();
            SaveArtifactData();
            SaveCommonData();
            SaveItemData();
            SaveDungeonData();
            SaveFashionData();
        }
        /// <summary>
        /// Common data loads first because LoadAttriData may keep the leftAttribute it set when the
        /// saved LeftAttri is −1.
        /// </summary>
        public void LoadHeroData()
        {
            LoadCommonData();
            LoadAttriData();
            LoadGeniusData();
            LoadEquipData();
            LoadSkillData();
            LoadRefineData();
            LoadArtifactData();
            LoadItemData();
            LoadDungeonData();
            LoadFashionData();
        }

        /// <summary>
        /// Automatic skill use turns on once the statistics MaxStage is above 8, and off otherwise.
        /// </summary>
        public void RefreshData()
        {
            if ((int)Singleton<GameStatisticsData>.Instance.MaxStage > 8)
            {
                IsAutoSkill = true;
            }
            else
            {
                IsAutoSkill = false;
            }
        }

        /// <summary>
        /// Fills the same state as LoadHeroData, but from server JSON. Common values are written
        /// straight to fields with no events or saves. The equip, fashion, genius and skill
        /// sections reuse the list-based loaders. Refine, items, attributes, artifacts and dungeons
        /// are parsed inline. Every key is read directly from the JSON, so a missing key stops the
        /// load at that section.
        /// </summary>
        public void LoadServerData(LitJson.JsonData data)
        {
            //common
            LitJson.JsonData tempData = data["heroCommonData"];
            BagCapacity = int.Parse(tempData["BagCapacity"].ToString());
            curMaxStage = int.Parse(tempData["CurMaxStage"].ToString());
            CurLevel = int.Parse(tempData["CurLevel"].ToString());
            CurExp = float.Parse(tempData["CurExp"].ToString());
            gold = float.Parse(tempData["Gold"].ToString());
            meltValue = int.Parse(tempData["MeltValue"].ToString());
            currentHonour = int.Parse(tempData["CurrentHonour"].ToString());
            totalHonour = int.Parse(tempData["TotalHonour"].ToString());
            friendCoin = int.Parse(tempData["FriendCoin"].ToString());
            diamond = int.Parse(tempData["Diamond"].ToString());
            // The stage-chest list arrives as one string and is turned into a list of ints by
            // DBHelper.
            StageChestGetList = FensaVel.Helper.DBHelper.GetIntListFromString(tempData["StageChestData"].ToString());

            //equip
            tempData = data["heroEquipData"];
            List<EquipSaveData> bagEquip = JsonHelper.JsonToClasses<EquipSaveData>(tempData["BagEquipData"].ToString());
            List<EquipSaveData> wearEquip = JsonHelper.JsonToClasses<EquipSaveData>(tempData["WearEquipData"].ToString());
            List<EquipSaveData> forgeEquip = JsonHelper.JsonToClasses<EquipSaveData>(tempData["ForgeEquipData"].ToString());
            string forgeEquipCost = tempData["ForgeCostData"].ToString();

            LoadEquipData(bagEquip, wearEquip, forgeEquip, forgeEquipCost);

            //fashion
            tempData = data["heroFashionData"];
            List<FashionSaveData> bagFashion = JsonHelper.JsonToClasses<FashionSaveData>(tempData["BagFashionData"].ToString());
            List<FashionSaveData> wearFashion = JsonHelper.JsonToClasses<FashionSaveData>(tempData["WearFashionData"].ToString());

            LoadFashionData(bagFashion, wearFashion);

            //genius
            tempData = data["heroGeniusData"];
            List<GeniusSaveData> geniusData = JsonHelper.JsonToClasses<GeniusSaveData>(tempData["GeniusData"].ToString());
            List<GeniusSlotSaveData> geniusSlotData = JsonHelper.JsonToClasses<GeniusSlotSaveData>(tempData["GeniusSlotData"].ToString());
            List<GeniusFragSaveData> geniusFragData = JsonHelper.JsonToClasses<GeniusFragSaveData>(tempData["GeniusFragData"].ToString());
            List<ChestGenuisInfo> geniusChestData = JsonHelper.JsonToClasses<ChestGenuisInfo>(tempData["GeniusChestData"].ToString());

            LoadGeniusData(geniusData, geniusSlotData, geniusFragData, geniusChestData);

            //Skill
            tempData = data["heroSkillData"];
            List<SkillSaveData> skillData = JsonHelper.JsonToClasses<SkillSaveData>(tempData["SkillData"].ToString());
            List<SkillSlotSaveData> skillSlotData = JsonHelper.JsonToClasses<SkillSlotSaveData>(tempData["SkillSlotData"].ToString());

            LoadSkillData(skillData, skillSlotData);
            // Refine entries are rebuilt only from the server array, as in LoadRefineData.
            // SetJsonType marks the node as an array so that Count and the index reads below step
            // through its elements.
            PosRefineData.Clear();
            tempData = data["heroRefineData"];
            tempData.SetJsonType(LitJson.JsonType.Array);
            for (int i = 0; i < tempData.Count; i++)
            {
                LitJson.JsonData tempObj = tempData[i];
                RefineAttriSaveData rData = new RefineAttriSaveData();
                rData.Position = tempObj["Position"].ToString();
                rData.CurrentLevel = int.Parse(tempObj["CurrentLevel"].ToString());
                rData.CurrentRank = int.Parse(tempObj["CurrentRank"].ToString());
                EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos), rData.Position);
                PosRefineData.Add(pos, new RefineInfo(rData));
            }

            
            //item
            tempData = data["heroItemData"];
            // Uses the same "id#count" format and parsing as LoadItemData.
            string itemData = tempData["ItemData"].ToString();
            string[] items = itemData.Split(',');

            for (int i = 0; i < items.Length; i++)
            {
                string[] strList = items[i].Split('#');
                int itemId = int.Parse(strList[0]);
                int itemNum = int.Parse(strList[1]);
                ItemInfoList[Singleton<ItemManager>.Instance.AllItemDic[itemId]] = itemNum;
                ResourceRecord.SetValue("Item_" + itemId, itemNum);
            }
            

            //userattri
            tempData = data["heroAttriData"];
            // The allocated attributes are reset to their default value before the six server
            // values are read.
            userBaseFLAttribute = default(FLAttribute);
            userBaseFLAttribute.Strength = float.Parse(tempData["Strength"].ToString());
            userBaseFLAttribute.Spirit = float.Parse(tempData["Spirit"].ToString());
            userBaseFLAttribute.Intelligence = float.Parse(tempData["Intelligence"].ToString());
            userBaseFLAttribute.Agility = float.Parse(tempData["Agility"].ToString());
            userBaseFLAttribute.Stamina = float.Parse(tempData["Stamina"].ToString());
            userBaseFLAttribute.Luck = float.Parse(tempData["Luck"].ToString());
            // The server's LeftAttribute is stored as the unspent pool. Nothing is pending after a
            // server load.
            LeftAttribute = int.Parse(tempData["LeftAttribute"].ToString());

            //artifact
            tempData = data["heroArtifactData"];
            ArtifactList.Clear();
            // The artifact list is cleared, then rebuilt from the server array. Every activation
            // and doubling flag is parsed with bool.Parse, which accepts only the strings "True"
            // and "False", in any case.
            tempData.SetJsonType(LitJson.JsonType.Array);
            for (int i = 0; i < tempData.Count; i++)
            {
                LitJson.JsonData tempObj1 = tempData[i];
                ArtifactSaveData arData = new ArtifactSaveData();
                arData.Id = int.Parse(tempObj1["ArtifactId"].ToString());
                arData.Level = int.Parse(tempObj1["ArtifactLevel"].ToString());
                arData.IsActivateAttri1 = bool.Parse(tempObj1["IsActivateAttri1"].ToString());
                arData.IsActivateAttri2 = bool.Parse(tempObj1["IsActivateAttri2"].ToString());
                arData.IsActivateAttri3 = bool.Parse(tempObj1["IsActivateAttri3"].ToString());
                arData.IsActivateAttri4 = bool.Parse(tempObj1["IsActivateAttri4"].ToString());
                arData.IsDoubleAttri1 = bool.Parse(tempObj1["IsDoubleAttri1"].ToString());
                arData.IsDoubleAttri2 = bool.Parse(tempObj1["IsDoubleAttri2"].ToString());
                arData.IsDoubleAttri3 = bool.Parse(tempObj1["IsDoubleAttri3"].ToString());
                arData.IsDoubleAttri4 = bool.Parse(tempObj1["IsDoubleAttri4"].ToString());
                ArtifactList.Add(new ArtifactInfo(arData));
            }

            // As in LoadDungeonData, only the dungeons present in the server data are overwritten.
            tempData = data["heroDungeonData"];
            tempData.SetJsonType(LitJson.JsonType.Array);
            for (int i = 0; i < tempData.Count; i++)
            {
                LitJson.JsonData tempObj2 = tempData[i];
                int did= int.Parse(tempObj2["DungeonId"].ToString());
                int psid = int.Parse(tempObj2["PassStageId"].ToString());
                DungeonPassList[did]=psid;
            }

        }
    }
}

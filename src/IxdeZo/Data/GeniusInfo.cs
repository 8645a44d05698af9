/*
 * Holds one genius entry: its table values, its current level and equip flag, and the fragment
 * costs built on them. An instance is built in one of two ways. It can come from a GeniusData
 * table row, which means parsing its enum names and its comma-separated source list. It can also
 * come from a GeniusSaveData record, which copies everything from the matching template in
 * GeniusManager.AllGeniusList and takes only level and equip state from the save. Bonus, cost and
 * power values are derived from CurrentLevel and QualityLevel through GeniusManager lookups;
 * Unlock and LevelUp spend fragments from User.Me.CurHero, change the level and persist through
 * SaveGeniusData. Every member first checks its XLua hotfix bridge and, when one is set, hands the
 * call to it.
 */
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// Hotfix marks the class for XLua hot patching. The static DelegateBridge fields below, and
    /// the null check at the top of every member, are what route a call to a registered Lua patch.
    /// </summary>
    [LuaCallCSharp(XLua.GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class GeniusInfo : IGeniusData
    {
        /// <summary>
        /// One bridge per patchable member. When it is null, the C# body runs. When it is set, the
        /// property or method body is replaced by the Lua function; constructors work differently,
        /// as noted inside them.
        /// </summary>
        private static XLua.DelegateBridge _c__Hotfix0_ctor;

        private static XLua.DelegateBridge _c__Hotfix1_ctor;

        private static XLua.DelegateBridge __Hotfix0_get_GeniusType;
        private static XLua.DelegateBridge __Hotfix0_get_GeniusName;
        private static XLua.DelegateBridge __Hotfix0_get_GeniusValue;
        private static XLua.DelegateBridge __Hotfix0_get_Name;
        private static XLua.DelegateBridge __Hotfix0_set_Name;
        private static XLua.DelegateBridge __Hotfix0_get_Id;
        private static XLua.DelegateBridge __Hotfix0_set_Id;
        private static XLua.DelegateBridge __Hotfix0_get_GeniusOccupationType;
        private static XLua.DelegateBridge __Hotfix0_set_GeniusOccupationType;
        private static XLua.DelegateBridge __Hotfix0_get_GeniusBaseDes;
        private static XLua.DelegateBridge __Hotfix0_set_GeniusBaseDes;
        private static XLua.DelegateBridge __Hotfix0_get_TheGeniusType;
        private static XLua.DelegateBridge __Hotfix0_set_TheGeniusType;
        private static XLua.DelegateBridge __Hotfix0_get_GeniusFightPower;
        private static XLua.DelegateBridge __Hotfix0_get_BonusBaseValue;
        private static XLua.DelegateBridge __Hotfix0_set_BonusBaseValue;
        private static XLua.DelegateBridge __Hotfix0_get_BonusDeltaValue;
        private static XLua.DelegateBridge __Hotfix0_set_BonusDeltaValue;
        private static XLua.DelegateBridge __Hotfix0_get_QualityLevel;
        private static XLua.DelegateBridge __Hotfix0_set_QualityLevel;
        private static XLua.DelegateBridge __Hotfix0_get_InitLevel;
        private static XLua.DelegateBridge __Hotfix0_set_InitLevel;
        private static XLua.DelegateBridge __Hotfix0_get_GoldPrice;
        private static XLua.DelegateBridge __Hotfix0_set_GoldPrice;
        private static XLua.DelegateBridge __Hotfix0_get_DiamondPrice;
        private static XLua.DelegateBridge __Hotfix0_set_DiamondPrice;
        private static XLua.DelegateBridge __Hotfix0_get_ChangeFragNum;
        private static XLua.DelegateBridge __Hotfix0_set_ChangeFragNum;
        private static XLua.DelegateBridge __Hotfix0_get_Weight;
        private static XLua.DelegateBridge __Hotfix0_set_Weight;
        private static XLua.DelegateBridge __Hotfix0_get_CommonDescribe;
        private static XLua.DelegateBridge __Hotfix0_set_CommonDescribe;
        private static XLua.DelegateBridge __Hotfix0_get_FirstOccurStage;
        private static XLua.DelegateBridge __Hotfix0_set_FirstOccurStage;
        private static XLua.DelegateBridge __Hotfix0_get_LocalName;
        private static XLua.DelegateBridge __Hotfix0_get_LocalEffectDes;
        private static XLua.DelegateBridge __Hotfix0_get_LocalDes;
        private static XLua.DelegateBridge __Hotfix0_GetSaveData;
        private static XLua.DelegateBridge __Hotfix0_GetCopy;
        private static XLua.DelegateBridge __Hotfix0_get_CurrentLevel;
        private static XLua.DelegateBridge __Hotfix0_set_CurrentLevel;
        private static XLua.DelegateBridge __Hotfix0_get_IsUnlocked;
        private static XLua.DelegateBridge __Hotfix0_get_IsEquiped;
        private static XLua.DelegateBridge __Hotfix0_set_IsEquiped;
        private static XLua.DelegateBridge __Hotfix0_get_BonusFinalValue;
        private static XLua.DelegateBridge __Hotfix0_get_unlockNextLevelHonour;
        private static XLua.DelegateBridge __Hotfix0_get_ReachMaxLevel;
        private static XLua.DelegateBridge __Hotfix0_GetTotalFragNum;
        private static XLua.DelegateBridge __Hotfix0_get_IsLevelUpAvailable;
        private static XLua.DelegateBridge __Hotfix0_Unlock;
        private static XLua.DelegateBridge __Hotfix0_LevelUp;
        private static XLua.DelegateBridge __Hotfix0_AddCurrentLevelForShow;
        private static XLua.DelegateBridge __Hotfix0_SetCurrentLevel;

        /// <summary>
        /// Builds a template from a table row. CurrentLevel keeps its default of 0, so a template
        /// starts locked and IsUnlocked is false.
        /// </summary>
        public GeniusInfo(GeniusData geData)
        {
            this.SourceList = new List<GeniusSourceType>();
            this.Name = geData.NameString;
            this.Id = geData.ID;
            this.LocalNameTag = geData.LocalNameTag;
            this.LocalDesTag = geData.LocalDesTag;
            this.LocalEffectTag = geData.LocalEffectTag;

            // Enum.Parse(Type, string) is case-sensitive and throws ArgumentException when the
            // name is not a member. NameType, GeniusOccupationType and every source entry must
            // therefore match their enum exactly.
            this.TheGeniusType = (GeniusType)Enum.Parse(typeof(GeniusType), geData.NameType);
            this.GeniusOccupationType = (GeniusOccupationType)Enum.Parse(typeof(GeniusOccupationType),
                geData.GeniusOccupationType);
            this.BonusBaseValue = geData.EffectValue;
            this.BonusDeltaValue = geData.DevelopValue;
            this.QualityLevel = geData.QualityLevel;
            this.InitLevel = geData.InitLevel;
            this.GeniusBaseDes = geData.EffectString;
            this.GoldPrice = geData.GoldPrice;
            this.DiamondPrice = geData.DiamondPrice;
            this.ChangeFragNum = geData.ChangeFragNum;
            this.Weight = geData.Weight;
            this.CommonDescribe = geData.CommonDescribe;
            this.FirstOccurStage = geData.FirstOccurStage;
            this.SourcesString = geData.SourcesString;
            this.SourceList.Clear();
            this.RequestNum = geData.RequestNum;
            this.GiftNum = geData.GiftNum;
            this.GuildGoldGet = geData.GuildGoldGet;
            // Split on commas turns "A,B" into two entries, which are parsed in order. An empty
            // SourcesString yields one empty entry, which Enum.Parse rejects, and a null one
            // throws at Split.
            string[] tempStringArr = this.SourcesString.Split(',');
            foreach (string str in tempStringArr)
            {
                this.SourceList.Add((GeniusSourceType)Enum.Parse(typeof(GeniusSourceType), str));
            }

            // Unlike the property bridges, the constructor bridge runs after the C# body. A Lua
            // patch therefore receives a fully filled instance and can adjust it.
            var bridge = _c__Hotfix0_ctor;
            if (bridge != null)
            {
                bridge.__Gen_Delegate_Imp10(this, geData);
            }
        }

        /// <summary>
        /// Rebuilds a player-owned entry from a save record, so GeniusManager.AllGeniusList must
        /// already hold the templates. If no template has the saved ID, Find returns null and the
        /// next line throws NullReferenceException.
        /// </summary>
        public GeniusInfo(GeniusSaveData geSaveData)
        {
            var temp = geSaveData;
            this.SourceList = new List<GeniusSourceType>();
            var geInfo = Singleton<GeniusManager>.Instance.AllGeniusList.Find((GeniusInfo info) => info.Id == temp.ID);
            this.Name = geInfo.Name;
            this.Id = geInfo.Id;
            this.LocalNameTag = geInfo.LocalNameTag;
            this.LocalDesTag = geInfo.LocalDesTag;
            this.LocalEffectTag = geInfo.LocalEffectTag;
            this.BonusBaseValue = geInfo.BonusBaseValue;
            this.BonusDeltaValue = geInfo.BonusDeltaValue;
            this.TheGeniusType = geInfo.TheGeniusType;
            this.QualityLevel = geInfo.QualityLevel;
            this.InitLevel = geInfo.InitLevel;
            this.GeniusBaseDes = geInfo.GeniusBaseDes;
            this.GoldPrice = geInfo.GoldPrice;
            this.DiamondPrice = geInfo.DiamondPrice;
            this.ChangeFragNum = geInfo.ChangeFragNum;
            this.Weight = geInfo.Weight;
            this.CommonDescribe = geInfo.CommonDescribe;
            this.FirstOccurStage = geInfo.FirstOccurStage;
            this.SourcesString = geInfo.SourcesString;
            // This replaces the list made above with the template's own list object. The instance
            // and its template then share one SourceList, so an edit to either shows in both.
            this.SourceList = geInfo.SourceList;
            this.RequestNum = geInfo.RequestNum;
            this.GiftNum = geInfo.GiftNum;
            this.GuildGoldGet = geInfo.GuildGoldGet;
            this.GeniusOccupationType = geInfo.GeniusOccupationType;
            this.CurrentLevel = geSaveData.CurLevel;
            // Writes the backing field directly, bypassing the IsEquiped setter and its bridge.
            // IsUnlocked is not read from the save because it is derived from CurrentLevel.
            this.isEquiped = geSaveData.IsEquiped;

            var bridge = _c__Hotfix1_ctor;
            if (bridge != null)
            {
                bridge.__Gen_Delegate_Imp10(this, geSaveData);
            }
        }

        /// <summary>
        /// Backing fields for the properties below. ObscuredInt and ObscuredFloat from the
        /// CodeStage anti-cheat library keep values encoded in memory and convert implicitly to int
        /// and float, which is how the arithmetic below uses them. weight and firstOccurStage are
        /// plain ints.
        /// </summary>
        private string name;
        private int id;
        private GeniusOccupationType geniusOccupationType;
        private string geniusBaseDes;
        private GeniusType geniusType;
        private ObscuredFloat bonusBaseValue;
        private ObscuredFloat bonusDeltaValue;
        private ObscuredInt qualityLevel;
        private ObscuredInt initLevel;
        private ObscuredInt goldPrice;
        private ObscuredInt diamondPrice;
        private ObscuredInt changeFragNum;
        private int weight;
        private string commonDescribe;
        private int firstOccurStage;

        /// <summary>
        /// Copied from the table row, or shared from the template in the save constructor. This
        /// class does not otherwise read them.
        /// </summary>
        public string SourcesString;
        public ObscuredInt RequestNum;
        public ObscuredInt GiftNum;
        public ObscuredInt GuildGoldGet;
        public List<GeniusSourceType> SourceList;

        /// <summary>
        /// Localization keys passed to LocalizationHelper.FormatString by LocalName, LocalDes and
        /// LocalEffectDes.
        /// </summary>
        public string LocalNameTag;
        public string LocalDesTag;
        public string LocalEffectTag;

        /// <summary>
        /// A value of 0 means locked. Unlock jumps straight to InitLevel, and LevelUp adds one
        /// level at a time.
        /// </summary>
        private ObscuredInt currentLevel;
        private bool isEquiped;


        /// <summary>
        /// Reads through TheGeniusType's getter, so a patch on either bridge changes what this
        /// returns. GeniusName and GeniusValue below wrap Name and BonusFinalValue in the same way.
        /// </summary>
        public GeniusType GeniusType
        {
            get
            {
                var bridge = __Hotfix0_get_GeniusType;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp136(this);
                }

                return this.TheGeniusType;
            }
        }

        public string GeniusName
        {
            get
            {
                var bridge = __Hotfix0_get_GeniusName;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp32(this);
                }

                return this.Name;
            }
        }

        public float GeniusValue
        {
            get
            {
                var bridge = __Hotfix0_get_GeniusValue;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp47(this);
                }

                return this.BonusFinalValue;
            }
        }

        public string Name
        {
            get
            {
                // Getter pattern used by every property here: copy the static bridge to a local,
                // and if it is set, return the Lua result instead of the field.
                var bridge = __Hotfix0_get_Name;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp32(this);
                }

                return this.name;
            }

            // Only the constructors assign this. When a bridge is set, the else branch is skipped,
            // so the field is not written and storing the value is left to the Lua handler. Every
            // private setter below works the same way.
            private set
            {
                var bridge = __Hotfix0_set_Name;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp10(this, value);
                }
                else
                {
                    this.name = value;
                }
            }
        }

        public int Id
        {
            get
            {
                var bridge = __Hotfix0_get_Id;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp16(this);
                }

                return this.id;
            }

            private set
            {
                var bridge = __Hotfix0_set_Id;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp11(this, value);
                }
                else
                {
                    this.id = value;
                }
            }
        }

        public GeniusOccupationType GeniusOccupationType
        {
            get
            {
                var bridge = __Hotfix0_get_GeniusOccupationType;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp137(this);
                }

                return this.geniusOccupationType;
            }

            private set
            {
                var bridge = __Hotfix0_set_GeniusOccupationType;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp138(this, value);
                }
                else
                {
                    this.geniusOccupationType = value;
                }
            }
        }

        public string GeniusBaseDes
        {
            get
            {
                var bridge = __Hotfix0_get_GeniusBaseDes;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp32(this);
                }

                return this.geniusBaseDes;
            }

            private set
            {
                var bridge = __Hotfix0_set_GeniusBaseDes;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp10(this, value);
                }
                else
                {
                    this.geniusBaseDes = value;
                }
            }
        }

        public GeniusType TheGeniusType
        {
            get
            {
                var bridge = __Hotfix0_get_TheGeniusType;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp136(this);
                }

                return this.geniusType;
            }

            private set
            {
                var bridge = __Hotfix0_set_TheGeniusType;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp139(this, value);
                }
                else
                {
                    this.geniusType = value;
                }
            }
        }

        //计算古恩斯战斗力=圣物增幅系数*圣物等级
        public ObscuredInt GeniusFightPower
        {
            get
            {
                var bridge = __Hotfix0_get_GeniusFightPower;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp67(this);
                }

                // Multiplies the level by the per-quality coefficient from GeniusFightPowerDic.
                // For example, level 5 with a coefficient of 20 gives 100, and a locked entry at
                // level 0 gives 0.
                return (ObscuredInt)((int)this.CurrentLevel *
                                     (int)Singleton<GeniusManager>.Instance.GeniusFightPowerDic[this.QualityLevel]);
            }
        }

        public ObscuredFloat BonusBaseValue
        {
            get
            {
                var bridge = __Hotfix0_get_BonusBaseValue;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp140(this);
                }

                return this.bonusBaseValue;
            }

            private set
            {
                var bridge = __Hotfix0_set_BonusBaseValue;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp141(this, value);
                }
                else
                {
                    this.bonusBaseValue = value;
                }
            }
        }

        public ObscuredFloat BonusDeltaValue
        {
            get
            {
                var bridge = __Hotfix0_get_BonusDeltaValue;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp140(this);
                }

                return this.bonusDeltaValue;
            }

            private set
            {
                var bridge = __Hotfix0_set_BonusDeltaValue;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp141(this, value);
                }
                else
                {
                    this.bonusDeltaValue = value;
                }
            }
        }

        public ObscuredInt QualityLevel
        {
            get
            {
                var bridge = __Hotfix0_get_QualityLevel;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp67(this);
                }

                return this.qualityLevel;
            }

            private set
            {
                var bridge = __Hotfix0_set_QualityLevel;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp72(this, value);
                }
                else
                {
                    this.qualityLevel = value;
                }
            }
        }

        public ObscuredInt InitLevel
        {
            get
            {
                var bridge = __Hotfix0_get_InitLevel;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp67(this);
                }

                return this.initLevel;
            }

            private set
            {
                var bridge = __Hotfix0_set_InitLevel;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp72(this, value);
                }
                else
                {
                    this.initLevel = value;
                }
            }
        }

        public ObscuredInt GoldPrice
        {
            get
            {
                var bridge = __Hotfix0_get_GoldPrice;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp67(this);
                }

                return this.goldPrice;
            }

            private set
            {
                var bridge = __Hotfix0_set_GoldPrice;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp72(this, value);
                }
                else
                {
                    this.goldPrice = value;
                }
            }
        }

        public ObscuredInt DiamondPrice
        {
            get
            {
                var bridge = __Hotfix0_get_DiamondPrice;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp67(this);
                }

                return this.diamondPrice;
            }

            private set
            {
                var bridge = __Hotfix0_set_DiamondPrice;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp72(this, value);
                }
                else
                {
                    this.diamondPrice = value;
                }
            }
        }

        public ObscuredInt ChangeFragNum
        {
            get
            {
                var bridge = __Hotfix0_get_ChangeFragNum;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp67(this);
                }

                return this.changeFragNum;
            }

            private set
            {
                var bridge = __Hotfix0_set_ChangeFragNum;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp72(this, value);
                }
                else
                {
                    this.changeFragNum = value;
                }
            }
        }

        public int Weight
        {
            get
            {
                var bridge = __Hotfix0_get_Weight;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp16(this);
                }

                return this.weight;
            }

            private set
            {
                var bridge = __Hotfix0_set_Weight;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp11(this, value);
                }
                else
                {
                    this.weight = value;
                }
            }
        }

        public string CommonDescribe
        {
            get
            {
                var bridge = __Hotfix0_get_CommonDescribe;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp32(this);
                }

                return this.commonDescribe;
            }

            private set
            {
                var bridge = __Hotfix0_set_CommonDescribe;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp10(this, value);
                }
                else
                {
                    this.commonDescribe = value;
                }
            }
        }

        public int FirstOccurStage
        {
            get
            {
                var bridge = __Hotfix0_get_FirstOccurStage;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp16(this);
                }

                return this.firstOccurStage;
            }

            private set
            {
                var bridge = __Hotfix0_set_FirstOccurStage;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp11(this, value);
                }
                else
                {
                    this.firstOccurStage = value;
                }
            }
        }

        public string LocalName
        {
            get
            {
                var bridge = __Hotfix0_get_LocalName;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp32(this);
                }

                // Formats the tag with no arguments, so the localized text is returned as stored.
                return LocalizationHelper.FormatString(this.LocalNameTag);
            }
        }

        public string LocalEffectDes
        {
            get
            {
                var bridge = __Hotfix0_get_LocalEffectDes;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp32(this);
                }

                // The effect text receives the final bonus, formatted per type. The "0%" format
                // multiplies by 100 and rounds, so 0.14 becomes "14%". The two convert types pass
                // 2x and 3x the bonus ("28%" and "42%"), while MasterCollect shows the plain
                // number with one decimal, so 1.5 becomes "1.5".
                if (this.TheGeniusType == GeniusType.MagicGuardConvert ||
                    this.TheGeniusType == GeniusType.PhysicalDefenceConvert)
                {
                    return LocalizationHelper.FormatString(this.LocalEffectTag, ((float)this.BonusFinalValue * 2f).ToString("0%"),
                        ((float)this.BonusFinalValue * 3f).ToString("0%"));
                }
                else if (this.TheGeniusType == GeniusType.MasterCollect)
                {
                    return LocalizationHelper.FormatString(this.LocalEffectTag, this.BonusFinalValue.ToString("0.0"));
                }

                return LocalizationHelper.FormatString(this.LocalEffectTag,
                    this.BonusFinalValue.ToString("0%"));
            }
        }

        public string LocalDes
        {
            get
            {
                var bridge = __Hotfix0_get_LocalDes;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp32(this);
                }

                return LocalizationHelper.FormatString(this.LocalDesTag);
            }
        }
        
        /// <summary>
        /// Records only ID, level and the equip and unlock flags; the GeniusSaveData constructor
        /// restores everything else from the template. IsUnlocked is written here but recomputed
        /// from CurLevel on load.
        /// </summary>
        public GeniusSaveData GetSaveData()
        {
            var bridge = __Hotfix0_GetSaveData;
            if (bridge != null)
            {
                return bridge.__Gen_Delegate_Imp142(this);
            }

            return new GeniusSaveData()
            {
                ID = this.Id, CurLevel = this.CurrentLevel,
                IsEquiped = this.isEquiped, IsUnlocked = this.IsUnlocked
            };
        }

        public GeniusInfo GetCopy()
        {
            var bridge = __Hotfix0_GetCopy;
            if (bridge != null)
            {
                return bridge.__Gen_Delegate_Imp143(this);
            }

            // MemberwiseClone is shallow. The level, the prices and the flags are duplicated, so
            // SetCurrentLevel on the copy leaves the original alone. SourceList, however, stays
            // the same list object in both.
            return (GeniusInfo)this.MemberwiseClone();
        }

        public ObscuredInt CurrentLevel
        {
            get
            {
                var bridge = __Hotfix0_get_CurrentLevel;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp67(this);
                }

                return this.currentLevel;
            }

            private set
            {
                var bridge = __Hotfix0_set_CurrentLevel;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp72(this, value);
                }
                else
                {
                    this.currentLevel = value;
                }
            }
        }

        public bool IsUnlocked
        {
            get
            {
                var bridge = __Hotfix0_get_IsUnlocked;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp15(this);
                }

                // Level 0 is the only locked state. Any positive level counts as unlocked,
                // including one set through AddCurrentLevelForShow or SetCurrentLevel without
                // spending fragments.
                return this.CurrentLevel > 0;
            }
        }

        public bool IsEquiped
        {
            get
            {
                var bridge = __Hotfix0_get_IsEquiped;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp15(this);
                }

                return this.isEquiped;
            }

            // Public setter, unlike the level's private one. Setting it does not save; the value
            // only reaches storage through GetSaveData.
            set
            {
                var bridge = __Hotfix0_set_IsEquiped;
                if (bridge != null)
                {
                    bridge.__Gen_Delegate_Imp50(this, value);
                }
                else
                {
                    this.isEquiped = value;
                }
            }
        }

        public ObscuredFloat BonusFinalValue
        {
            get
            {
                var bridge = __Hotfix0_get_BonusFinalValue;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp140(this);
                }

                // The bonus grows linearly from BonusBaseValue at level 1 by BonusDeltaValue per
                // level. With base 0.1, delta 0.02 and level 3: 0.1 + 2 × 0.02 = 0.14. At level 0
                // the formula gives base − delta, and LocalEffectDes shows that value for a locked
                // entry.
                return this.BonusBaseValue + (this.CurrentLevel - 1) * this.BonusDeltaValue;
            }
        }

        public ObscuredInt unlockNextLevelHonour
        {
            get
            {
                var bridge = __Hotfix0_get_unlockNextLevelHonour;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp67(this);
                }

                // Returns the fragment cost of the next step, or -1 at the quality's max level.
                // IsLevelUpAvailable does not rely on the -1 and checks ReachMaxLevel itself.
                if (this.CurrentLevel ==
                    Singleton<GeniusManager>.Instance.GetGeniusMaxLevel(this.QualityLevel))
                {
                    return -1;
                }

                // Unlocking skips straight to InitLevel, so the cost is the sum of the upgrade
                // numbers for levels 0 to InitLevel − 1. With InitLevel 3 that is
                // GetGeniusUpgradeNum(q,0) + (q,1) + (q,2), and an InitLevel of 0 gives 0.
                if (this.CurrentLevel == 0)
                {
                    int sum = 0;
                    for (int i = 0; i < this.InitLevel; i++)
                    {
                        sum += Singleton<GeniusManager>.Instance.GetGeniusUpgradeNum(this.QualityLevel, i);
                    }

                    return sum;
                }

                // For an unlocked entry, the cost is the upgrade number indexed by the current
                // level. Going from level 4 to level 5 costs GetGeniusUpgradeNum(q, 4).
                return Singleton<GeniusManager>.Instance.GetGeniusUpgradeNum(this.QualityLevel,
                    this.CurrentLevel);
            }
        }

        public bool ReachMaxLevel
        {
            get
            {
                var bridge = __Hotfix0_get_ReachMaxLevel;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp15(this);
                }

                // Uses >=, so a level above the cap still counts as maxed; such a level can come
                // from SetCurrentLevel or AddCurrentLevelForShow. The max check in
                // unlockNextLevelHonour uses == instead.
                return this.CurrentLevel >=
                       Singleton<GeniusManager>.Instance.GetGeniusMaxLevel(this.QualityLevel);
            }
        }

        public int GetTotalFragNum()
        {
            var bridge = __Hotfix0_GetTotalFragNum;
            if (bridge != null)
            {
                return bridge.__Gen_Delegate_Imp16(this);
            }

            // Sums the upgrade numbers for levels 0 to CurrentLevel − 1, using the same per-level
            // table as unlockNextLevelHonour. Level 0 gives 0, and right after Unlock the sum
            // equals what Unlock spent.
            int sum = 0;
            for (int i = 0; i < this.CurrentLevel; i++)
            {
                sum += Singleton<GeniusManager>.Instance.GetGeniusUpgradeNum(this.QualityLevel, i);
            }

            return sum;
        }

        public bool IsLevelUpAvailable
        {
            get
            {
                var bridge = __Hotfix0_get_IsLevelUpAvailable;
                if (bridge != null)
                {
                    return bridge.__Gen_Delegate_Imp15(this);
                }

                // Compares the hero's fragment count for this Id with the next step's cost. At max
                // level the cost is -1, so the first test passes for any non-negative count and
                // the !ReachMaxLevel term is what yields false.
                return User.Me.CurHero.GeniusFragList[this.Id] >= this.unlockNextLevelHonour &&
                       !this.ReachMaxLevel;
            }
        }

        public void Unlock()
        {
            // Neither Unlock nor LevelUp checks the fragment count or the max level;
            // IsLevelUpAvailable is the check this class offers for that.
            var bridge = __Hotfix0_Unlock;
            if (bridge != null)
            {
                bridge.__Gen_Delegate_Imp9(this);
                return;
            }

            // The cost must be read before CurrentLevel changes. At level 0 it is the summed cost
            // up to InitLevel, whereas after the assignment it would be a single-step price.
            // Unlike LevelUp, this casts no events.
            User.Me.CurHero.ExpendGeniusFrag(this.Id, this.unlockNextLevelHonour,
                IxviVexDataLog.ItemConsumeType.Default);

            this.CurrentLevel = this.InitLevel;
            User.Me.CurHero.SaveGeniusData();
        }

        public void LevelUp()
        {
            var bridge = __Hotfix0_LevelUp;
            if (bridge != null)
            {
                bridge.__Gen_Delegate_Imp9(this);
                return;
            }

            // The cost is taken at the old level and the level is raised afterwards. Swapping
            // these two lines would charge the next level's price.
            User.Me.CurHero.ExpendGeniusFrag(this.Id, this.unlockNextLevelHonour,
                IxviVexDataLog.ItemConsumeType.Default);
            this.CurrentLevel++;
            // Events are cast after the increment, so listeners that read this instance see the
            // new level, including GeniusFightPower, which scales with it. The save comes last.
            Singleton<MessageManager>.Instance.CastEvent("Data", this, this, "GeniusLevelUp");
            Singleton<MessageManager>.Instance.CastEvent("Data", null,
                Singleton<GeniusManager>.Instance.GetTaskData(), "Task_GeniusLevelUp");
            Singleton<MessageManager>.Instance.CastEvent("TotalPower",
                "Genius");
            User.Me.CurHero.SaveGeniusData();
        }

        //连续解锁圣物
        public void AddCurrentLevelForShow()
        {
            var bridge = __Hotfix0_AddCurrentLevelForShow;
            if (bridge != null)
            {
                bridge.__Gen_Delegate_Imp9(this);
                return;
            }

            // Raises the level by one without spending fragments, casting events or saving.
            this.CurrentLevel++;
        }

        public void SetCurrentLevel(int level)
        {
            var bridge = __Hotfix0_SetCurrentLevel;
            if (bridge != null)
            {
                bridge.__Gen_Delegate_Imp11(this, level);
                return;
            }

            // Stores the given level without any range check, spend, event or save. IsUnlocked,
            // ReachMaxLevel and the costs then follow from whatever value is stored.
            this.CurrentLevel = level;
        }
    }
}

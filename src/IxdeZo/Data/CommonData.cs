/*
 * Holds the table rows read from local configuration, and a singleton that turns those rows into
 * lookup tables once at startup. InitLocalData walks each LocalData list and fills dictionaries
 * keyed by attribute, attribute name, skill level, hero level or bag capacity, plus a list of
 * per-type purchase prices. Dictionary.Add throws on a repeated key, so each source list needs
 * unique keys and InitLocalData must not run twice on the same instance. The price and count
 * properties read UniData on every access and keep no copy. GetTimesDiamondPrice reads the
 * purchase list built last in InitLocalData.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace IxdeZo.Data
{
/* 尽量使用ObscuredTypes类型来代表所有Unity数据类型，因为ObscuredTypes不会被内存搜索工具搜索到
 * 只有UnityObject类型可以不使用ObscuredTypes
 * */
    [Serializable]
    public class LevelUpHonourData
    {
        /// <summary>
        /// Level becomes a key of SkillLevelUpDic and Cost its ObscuredInt value.
        /// </summary>
        public int Level;
        public int Cost;
    }

    [Serializable]
    public class EnlargeBagData
    {
        public int CurCapacity;
        public int DiamondCost;
    }

    [Serializable]
    public class AttriPointData
    {
        /// <summary>
        /// SLAttriName goes through Enum.Parse, which is case-sensitive here and throws
        /// ArgumentException for a name that is not an SLAttri member. One bad row therefore stops
        /// InitLocalData before the tables that follow it are filled.
        /// </summary>
        public string SLAttriName;
        public float Point;
    }

    [Serializable]
    public class AttriConvertData
    {
        /// <summary>
        /// FLAttriName is the key of AttriConvertTable. The whole row object is stored as the
        /// value, not its fields one by one.
        /// </summary>
        public string FLAttriName;
        public float HP;
        public float PhyAttack;
        public float MagAttack;
        public float Critical;
        public float Armour;
        public float MagicRes;
        public float Dodge;
        public float Hit;
        public float Tenacity;
        public float Arp;
        public float Mgp;
        public float ExtraAttackWhenMain;
    }

    [Serializable]
    public class HeroLevelUpData            //英雄升级数据
    {
        /// <summary>
        /// CurLevel is the key of LevelUpDic and ExpNeed its ObscuredFloat value.
        /// </summary>
        public int CurLevel;
        public float ExpNeed;
    }

    [Serializable]
    public class TutoCommonData
    {
        public int SkillSlot2_UnlockStage;
        public int SkillSlot3_UnlockStage;

        /// <summary>
        /// A new instance unlocks skill slot 2 at stage 1 and slot 3 at stage 2.
        /// CommonData.TutoData is created with these values.
        /// </summary>
        public TutoCommonData()
        {
            SkillSlot2_UnlockStage = 1;
            SkillSlot3_UnlockStage = 2;
        }
    }

    /// <summary>
    /// Wraps one RefreshTimesPriceData row: the type string becomes the enum, and the count and
    /// price are held as ObscuredInt.
    /// </summary>
    public class  TimesPriceInfo
    {
        public PurchaseTimesType PurchaseType;
        public ObscuredInt PurchaseTimes;
        public ObscuredInt Price;
        public TimesPriceInfo(RefreshTimesPriceData data)
        {
            // Enum.Parse throws if the row's PurchaseType text is not a PurchaseTimesType name.
            PurchaseType = (PurchaseTimesType)Enum.Parse(typeof(PurchaseTimesType), data.PurchaseType);
            PurchaseTimes = data.PurchaseTime;
            Price = data.Price;
        }
    }
    public class CommonData : Singleton<CommonData>
    {

        #region local data

        public Dictionary<SLAttri, ObscuredFloat> AttriPointDic = new Dictionary<SLAttri, ObscuredFloat>();  //属性值权重Dictionay
        public Dictionary<int, ObscuredInt> SkillLevelUpDic = new Dictionary<int, ObscuredInt>();//技能升级所需要的荣誉值字典
        public Dictionary<string, AttriConvertData> AttriConvertTable = new Dictionary<string, AttriConvertData>();//属性转换数据表


        public Dictionary<int, ObscuredFloat> LevelUpDic = new Dictionary<int, ObscuredFloat>(); //全局升级经验字典，用于人物升级

        public TutoCommonData TutoData = new TutoCommonData();
        public List<TimesPriceInfo> PurchaseTimesPriceList = new List<TimesPriceInfo>();

        /// <summary>
        /// Keyed by EnlargeBagData.CurCapacity, with DiamondCost as the value.
        /// </summary>
        public Dictionary<int,ObscuredInt>   EnlargeBagCost = new Dictionary<int, ObscuredInt>();//扩充背包容量字典
        #endregion
        #region let me understand
        /// <summary>
        /// 人物最大可达到等级
        /// </summary>
        public int MaxLevel
        {
            get
            {
                // The UpgradeLevel enum is cast to int and used as a list index, so
                // UpgradeMaxLevelList must have one entry for each enum value in that order. An
                // index past the end throws ArgumentOutOfRangeException.
                return LocalData.Instance.UpgradeMaxLevelList[(int)UpgradeManager.Instance.UpgradeLevel].MaxLevel;
            }
        }
        #endregion

        /// <summary>
        /// 铜币单次抽卡价格
        /// </summary>
        public ObscuredInt SilverOncePrice { get { return UniData.Instance.SilverOncePrice; } }

        /// <summary>
        /// 铜币十连抽价格
        /// </summary>
        public ObscuredInt SilverTencePrice { get { return UniData.Instance.SilverTencePrice; } }

        /// <summary>
        /// 钻石单次抽价格
        /// </summary>
        public ObscuredInt GoldOncePrice { get { return UniData.Instance.GoldOncePrice; } }

        /// <summary>
        /// 钻石十连抽
        /// </summary>
        public ObscuredInt GoldTencePrice { get { return UniData.Instance.GoldTencePrice; } }

        /// <summary>
        /// 开服狂欢价格
        /// </summary>
        public ObscuredInt DevelopFundPrice { get { return UniData.Instance.DevelopFundPrice; } }

        /// <summary>
        /// 赠送单次返还友情币
        /// </summary>
        public ObscuredInt SendFriendCoinNumOnce { get { return UniData.Instance.SendFriendCoinNumOnce; } }

        /// <summary>
        /// 英魂召唤单次价格
        /// </summary>
        public ObscuredInt PetOncePrice { get { return UniData.Instance.PetOncePrice; } }

        /// <summary>
        /// 英魂召唤10次价格
        /// </summary>
        public ObscuredInt PetTencePrice { get { return UniData.Instance.PetTencePrice; } }

        /// <summary>
        /// 英魂召唤次数
        /// </summary>
        public ObscuredInt PetWashNum { get { return UniData.Instance.PetWashNum; } }

        /// <summary>
        /// 更改昵称价格
        /// </summary>
        public ObscuredInt ChangeNamePrice { get { return UniData.Instance.ChangeNamePrice; } }

        /// <summary>
        /// 玩家防守阵容血量成长
        /// </summary>
        public ObscuredFloat PVPDefenceHPBonus { get { return UniData.Instance.PVPDefenceHPBonus; } }

        [SingletonData("Init")]
        public override void InitLocalData()
        {
            // The float Point and the int Cost, ExpNeed and DiamondCost values below are turned
            // into Obscured types implicitly when they are added.
            LocalData.Instance.AttriPointDataList.ForEach( delegate( AttriPointData apData )
            {
                AttriPointDic.Add( (SLAttri) Enum.Parse( typeof ( SLAttri ), apData.SLAttriName ),  apData.Point );
            } );

            LocalData.Instance.AttriCovertDataList.ForEach( delegate( AttriConvertData acData )
            {
                AttriConvertTable.Add( acData.FLAttriName, acData );
            } );

            LocalData.Instance.SkillLevelUpList.ForEach( delegate( LevelUpHonourData sluhData )
            {
                SkillLevelUpDic.Add( sluhData.Level, sluhData.Cost );
            } );

            LocalData.Instance.LevelUpDataList.ForEach( delegate( HeroLevelUpData lvlupData )
            {
                LevelUpDic.Add( lvlupData.CurLevel,  lvlupData.ExpNeed );
            } );
            LocalData.Instance.EnlargeBagDataList.ForEach(delegate(EnlargeBagData ebData)
            {
                EnlargeBagCost.Add(ebData.CurCapacity, ebData.DiamondCost);
            });

            // The list keeps the same order as RefreshTimesPriceList. The fallback in
            // GetTimesDiamondPrice depends on that order.
            LocalData.Instance.RefreshTimesPriceList.ForEach(delegate(RefreshTimesPriceData ptData)
            {
                PurchaseTimesPriceList.Add(new TimesPriceInfo(ptData));
            });
        }
        
		/// <summary>
		/// Suppose one type has rows for counts 1, 2 and 3, priced 10, 20 and 50. A currentTime of
		/// 2 returns 20. A currentTime of 7 has no exact row, so it returns the last row of that
		/// type in list order, here 50. If the list has no row of that type at all, FindLast
		/// returns null and reading Price throws NullReferenceException, so every type that is
		/// queried needs at least one row.
		/// </summary>
		public ObscuredInt GetTimesDiamondPrice(PurchaseTimesType theType,int currentTime)
		{
            // PurchaseTimes is an ObscuredInt that is compared with the plain int currentTime
            // through an implicit conversion.
            TimesPriceInfo currPriceInfo = PurchaseTimesPriceList.Find(t => t.PurchaseType == theType && t.PurchaseTimes == currentTime);
            if (currPriceInfo != null)
            {
                return currPriceInfo.Price;
            }
            else
            {
                TimesPriceInfo lastTimePriceInfo = PurchaseTimesPriceList.FindLast(t=>t.PurchaseType == theType);
                return lastTimePriceInfo.Price;
            }
		}
    }
}

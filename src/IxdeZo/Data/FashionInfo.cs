/*
 * Wraps one fashion config row as typed data: enum fields are parsed from their strings and the
 * bonus text becomes a per-attribute dictionary. Several properties read User.Me.CurHero live, so
 * IsNew, MatchCurHero and BonusDamageType change with the selected hero. OnEquiped and OnGetOff
 * keep IsEquiped and the hero's bag list in step, and GetCopy gives a shallow clone.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class FashionInfo
    {
        public Dictionary<SLAttri, float> BonusDic;
        public int FasionId { get; private set; }
        public MatchedHeroType MatchedType { get; private set; }
        public int PosId { get; private set; }
        public int RewardId { get; private set; }
        public FashionPos FaPosition { get; private set; }
        public string Des { get; private set; }
        public string FaName { get; private set; }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Price { get; private set; }
        public string LocalNameTag;
        public string LocalDesTag;
        public string LocalName { get { return LocalizationHelper.FormatString(LocalNameTag); } }
        public string LocalDes { get { return LocalizationHelper.FormatString(LocalDesTag); } }
        public bool IsEquiped { get; private set; }
        /// <summary>
        /// True when the slot is empty or this item's PosId is higher than the worn one's; worn
        /// PosId 2 and this PosId 3 gives true.
        /// </summary>
        public bool IsNew
        {
            get
            {
                FashionInfo fashion = User.Me.CurHero.BodyFashionList[FaPosition];
                return fashion == null || PosId > fashion.PosId;
            }
        }
        public bool MatchCurHero
        {
            // MatchedHeroType and HeroType are separate enums, so they are compared by member
            // name; NONE matches every hero.
            get { return MatchedType == MatchedHeroType.NONE || MatchedType.ToString() == User.Me.CurHero.HeroType.ToString(); }
        }
        public DamageType BonusDamageType
        {
            get
            {
                // Warrior and Archer get physical bonus damage, every other hero type gets magic
                // damage.
                return (User.Me.CurHero.HeroType == HeroType.Warrior || User.Me.CurHero.HeroType == HeroType.Archer) ?
                    DamageType.PhysicalDamage : DamageType.MagicDamage;
            }
        }
        public int Weight { get; private set; }
        public FashionInfo(FashionData faData)
        {
            BonusDic = new Dictionary<SLAttri, float>();
            LocalNameTag = faData.LocalNameTag;
            LocalDesTag = faData.LocalDesTag;
            FasionId = faData.FashionId;
            MatchedType = (MatchedHeroType)Enum.Parse(typeof(MatchedHeroType), faData.MatchedType);
            PosId = faData.PosId;
            RewardId = faData.RewardId;
            FaPosition = (FashionPos)Enum.Parse(typeof(FashionPos), faData.FaPosition);
            Des = faData.Des;
            FaName = faData.FaName;
            Price = faData.Price;
            Weight = faData.Weight;
            // BonusData is a comma-separated list of "<SLAttri name>+<number>" pairs, each
            // becoming one dictionary entry.
            string[] strArr = faData.BonusData.Split(',');
            for (int i = 0; i < strArr.Length; i++)
            {
                string[] array = strArr[i].Split('+');
                // An unknown attribute name makes Enum.Parse throw, and the same attribute
                // appearing twice makes Dictionary.Add throw.
                SLAttri attri = (SLAttri)Enum.Parse(typeof(SLAttri), array[0]);
                float value = float.Parse(array[1]);
                BonusDic.Add(attri, value);
            }
        }

        /// <summary>
        /// Shallow clone: the copy shares the same BonusDic instance, so editing bonuses on one
        /// changes both.
        /// </summary>
        public FashionInfo GetCopy()
        {
            return (FashionInfo)MemberwiseClone();
        }

        public FashionSaveData GetSaveData()
        {
            return new FashionSaveData { FashionId = FasionId };
        }

        /// <summary>
        /// Removal from the bag uses the list's equality check, which is reference equality here,
        /// so a clone from GetCopy is a different item.
        /// </summary>
        public void OnEquiped()
        {
            IsEquiped = true;
            HeroInfo heroInfo = User.Me.CurHero;
            if (heroInfo.BagFashionList.Contains(this))
                heroInfo.BagFashionList.Remove(this);
        }

        /// <summary>
        /// The Contains check keeps the item from being added to the bag twice when taken off
        /// repeatedly.
        /// </summary>
        public void OnGetOff()
        {
            IsEquiped = false;
            HeroInfo heroInfo = User.Me.CurHero;

            if (!heroInfo.BagFashionList.Contains(this))
                heroInfo.BagFashionList.Add(this);
        }
    }
}

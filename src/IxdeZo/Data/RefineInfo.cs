using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The refine state of one equipment position: its level (capped at 10 per rank reached, and
    /// at the hero's level) and its rank.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class RefineInfo
    {
        public EquipPos EquipPosition { get; private set; }
        public int CurLevel { get; private set; }
        public int CurRank { get; private set; }

        public RefineInfo(EquipPos pos)
        {
            EquipPosition = pos;
            CurLevel = 0;
            CurRank = 0;
        }

        public RefineInfo(RefineAttriSaveData data)
        {
            EquipPosition = (EquipPos)Enum.Parse(typeof(EquipPos), data.Position);
            CurLevel = data.CurrentLevel;
            CurRank = data.CurrentRank;
        }

        /// <summary>
        /// The level cap of the current rank: 10 more per rank.
        /// </summary>
        public int MaxLevel { get { return (CurRank + 1) * 10; } }

        /// <summary>
        /// True at the current rank's cap (a rank-up is next).
        /// </summary>
        public bool ReachMaxLevel { get { return CurLevel >= MaxLevel; } }

        /// <summary>
        /// True at the cap of the last rank of the table.
        /// </summary>
        public bool ReachFullMaxLevel { get { return ReachMaxLevel && !Singleton<EquipRefineManager>.Instance.RefineRankUpDic.ContainsKey(CurRank + 1); } }

        /// <summary>
        /// True when the refine level has caught up with the hero's level.
        /// </summary>
        public bool IsOverHeroLevel { get { return CurLevel >= (int)User.Me.CurHero.CurLevel; } }

        /// <summary>
        /// True when the next step can be paid: a rank-up at the cap, otherwise a level.
        /// </summary>
        public bool CanLevelUp
        {
            get
            {
                if (ReachFullMaxLevel)
                {
                    return false;
                }
                if (ReachMaxLevel)
                {
                    return Singleton<EquipRefineManager>.Instance.RefineRankUpDic[CurRank + 1].IsAffordable;
                }
                return !IsOverHeroLevel && (float)User.Me.CurHero.Gold >= Singleton<EquipRefineManager>.Instance.GetGoldCost(CurLevel);
            }
        }

        /// <summary>
        /// Pays the gold of the step and raises the level.
        /// </summary>
        public void LevelUp()
        {
            if (ReachMaxLevel)
            {
                return;
            }
            int cost = Singleton<EquipRefineManager>.Instance.GetGoldCost(CurLevel);
            User.Me.CurHero.Gold = (float)User.Me.CurHero.Gold - cost;
            CurLevel++;
        }

        /// <summary>
        /// Pays the next rank's gold and items and raises the rank.
        /// </summary>
        public void RankUp()
        {
            RefineRankUpInfo rank;
            if (!ReachMaxLevel || !Singleton<EquipRefineManager>.Instance.RefineRankUpDic.TryGetValue(CurRank + 1, out rank))
            {
                return;
            }
            HeroInfo hero = User.Me.CurHero;
            hero.Gold = (float)hero.Gold - (int)rank.GoldCost;
            foreach (KeyValuePair<ItemInfo, int> pair in rank.ExtraCostList)
            {
                hero.RemoveItem(pair.Key, pair.Value);
            }
            CurRank++;
        }

        public void ResetLevel()
        {
            CurLevel = 0;
            CurRank = 0;
        }

        public SLAttribute GetCurFinalRefineAttri(HeroType type)
        {
            return GetFinalRefineAttri(CurLevel, CurRank, EquipPosition, type);
        }

        /// <summary>
        /// The attributes of a position refined to a level, raised by the bonus of every rank
        /// reached.
        /// </summary>
        public SLAttribute GetFinalRefineAttri(int level, int rank, EquipPos pos, HeroType type)
        {
            SLAttribute attri = SLAttribute.Empty();
            string posName = pos.ToString();
            RefineAttriData row = Singleton<EquipRefineManager>.Instance.GetRefineTable(type).Find(r => r.Position == posName && r.Level == level);
            if (row == null)
            {
                return attri;
            }
            float ratio = 1f;
            for (int r = 1; r <= rank; r++)
            {
                RefineRankUpInfo rankInfo;
                if (Singleton<EquipRefineManager>.Instance.RefineRankUpDic.TryGetValue(r, out rankInfo))
                {
                    ratio += rankInfo.AttriBonus;
                }
            }
            attri.HP = row.HP * ratio;
            attri.PhyAttack = row.PhyAttack * ratio;
            attri.MagAttack = row.MagAttack * ratio;
            attri.Critical = row.Critical * ratio;
            attri.Armour = row.Armour * ratio;
            attri.MagicRes = row.MagicRes * ratio;
            attri.Dodge = row.Dodge * ratio;
            attri.Hit = row.Hit * ratio;
            attri.Tenacity = row.Tenacity * ratio;
            attri.Arp = row.Arp * ratio;
            attri.Mgp = row.Mgp * ratio;
            return attri;
        }
    }
}

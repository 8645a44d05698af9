using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using IxdeZo.Utils;

namespace IxdeZo.Data
{
    [System.Serializable]
    public class EquipData
    {
        public int ID;
        public string Name;
        public string EquipNameTag;
        public string EquipPosition;
        public int QualityLevel;
        public string Description;
        public string EquipDesTag;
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
        public int SellPrice;
        public string MatchedType;
    }

    [System.Serializable]
    public class EquipSaveData
    {
        public int ID;
        public int CurLevel;
        public bool IsEquiped;
        public string ColorName;
        public float CStrength;
        public float CAgility;
        public float CIntelligence;
        public float CSpirit;
        public float CStamina;
        public float CLuck;

        /// <summary>
        /// Wraps the plain saved floats into obscured values for use at runtime;
        /// SetColorAttriSaveData below does the reverse.
        /// </summary>
        public FLAttribute GetColorAttri()
        {
            return new FLAttribute
            {
                Strength = CStrength,
                Agility = CAgility,
                Intelligence = CIntelligence,
                Spirit = CSpirit,
                Stamina = CStamina,
                Luck = CLuck
            };
        }

        public void SetColorAttriSaveData(FLAttribute attri)
        {
            CStrength = (float)attri.Strength;
            CAgility = (float)attri.Agility;
            CIntelligence = (float)attri.Intelligence;
            CSpirit = (float)attri.Spirit;
            CStamina = (float)attri.Stamina;
            CLuck = (float)attri.Luck;
        }
    }

    /// <summary>
    /// Orders equipment by colour in ascending order.
    /// </summary>
    public class EquipColorComparer : IComparer<EquipInfo>
    {
        public int Compare(EquipInfo a, EquipInfo b)
        {
            return a.EquipColor.CompareTo(b.EquipColor);
        }
    }

    /// <summary>
    /// Orders equipment by quality level in ascending order.
    /// </summary>
    public class EquipQualityComparer : IComparer<EquipInfo>
    {
        public int Compare(EquipInfo a, EquipInfo b)
        {
            return a.QualityLevel.CompareTo(b.QualityLevel);
        }
    }

    /// <summary>
    /// The equipment catalogue per hero class, the colour tables (roll ratio and melt value), the
    /// colour bonus bases per quality level, and the making of new equipment (drops and the forge).
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class EquipManager : Singleton<EquipManager>
    {
        /// <summary>
        /// Template equipment per hero class, from the class's equip table.
        /// </summary>
        Dictionary<HeroType, List<EquipInfo>> baseEquipDic = new Dictionary<HeroType, List<EquipInfo>>();
        /// <summary>
        /// Colour bonus bases per quality level, per hero class.
        /// </summary>
        Dictionary<HeroType, Dictionary<int, FLAttribute>> colorAttriTables = new Dictionary<HeroType, Dictionary<int, FLAttribute>>();
        Dictionary<EquipColor, float> colorRatioDic = new Dictionary<EquipColor, float>();

        /// <summary>
        /// The equipment of the current hero's class (set by SetTableToUseBasedOnCurHero).
        /// </summary>
        public List<EquipInfo> CurEquipList = new List<EquipInfo>();
        /// <summary>
        /// The colour bonus bases of the current hero's class, by quality level.
        /// </summary>
        public Dictionary<int, FLAttribute> ColorAttriDic = new Dictionary<int, FLAttribute>();
        /// <summary>
        /// The melt value an equipment of each colour yields.
        /// </summary>
        public Dictionary<EquipColor, int> EquipColorMeltDic = new Dictionary<EquipColor, int>();

        [SingletonData("Init")]
        public override void InitLocalData()
        {
            LocalData data = LocalData.Instance;
            baseEquipDic.Clear();
            baseEquipDic.Add(HeroType.Warrior, CreateEquipList(data.WarriorEquipDataList));
            baseEquipDic.Add(HeroType.Knight, CreateEquipList(data.KnightEquipDataList));
            baseEquipDic.Add(HeroType.Archer, CreateEquipList(data.ArcherEquipDataList));
            baseEquipDic.Add(HeroType.Mage, CreateEquipList(data.MageEquipDataList));

            colorAttriTables.Clear();
            colorAttriTables.Add(HeroType.Warrior, CreateColorAttriTable(data.WarriorColorData));
            colorAttriTables.Add(HeroType.Knight, CreateColorAttriTable(data.KnightColorData));
            colorAttriTables.Add(HeroType.Archer, CreateColorAttriTable(data.ArcherColorData));
            colorAttriTables.Add(HeroType.Mage, CreateColorAttriTable(data.MageColorData));

            colorRatioDic.Clear();
            EquipColorMeltDic.Clear();
            foreach (ColorRelateData crData in data.ColorRelateDataList)
            {
                EquipColor color = (EquipColor)Enum.Parse(typeof(EquipColor), crData.ColorType);
                colorRatioDic[color] = crData.RatioValue;
                EquipColorMeltDic[color] = crData.MeltValue;
            }
            foreach (EquipColor color in Enum.GetValues(typeof(EquipColor)))
            {
                if (!EquipColorMeltDic.ContainsKey(color))
                {
                    EquipColorMeltDic.Add(color, 0);
                }
            }
        }

        List<EquipInfo> CreateEquipList(List<EquipData> dataList)
        {
            List<EquipInfo> list = new List<EquipInfo>();
            dataList.ForEach(delegate (EquipData eData) { list.Add(new EquipInfo(eData)); });
            return list;
        }

        Dictionary<int, FLAttribute> CreateColorAttriTable(List<ColorAttriData> dataList)
        {
            Dictionary<int, FLAttribute> table = new Dictionary<int, FLAttribute>();
            foreach (ColorAttriData caData in dataList)
            {
                FLAttribute attri = FLAttribute.Empty();
                attri.Strength = caData.Strength;
                attri.Agility = caData.Agility;
                attri.Intelligence = caData.Intelligence;
                attri.Spirit = caData.Spirit;
                attri.Stamina = caData.Stamina;
                attri.Luck = caData.Luck;
                table[caData.QualityLevel] = attri;
            }
            return table;
        }

        /// <summary>
        /// Points the class-based tables at a hero class (called when a hero is played).
        /// </summary>
        public void SetTableToUseBasedOnCurHero(HeroType type)
        {
            CurEquipList = GetBaseEquipList(type);
            ColorAttriDic = colorAttriTables.ContainsKey(type) ? colorAttriTables[type] : new Dictionary<int, FLAttribute>();
        }

        public List<EquipInfo> GetBaseEquipList(HeroType type)
        {
            List<EquipInfo> list;
            if (!baseEquipDic.TryGetValue(type, out list))
            {
                list = new List<EquipInfo>();
            }
            return list;
        }

        /// <summary>
        /// The fight value of a set of combat attributes: each attribute times its weight in
        /// CommonData.AttriPointDic.
        /// </summary>
        public int GetPoint(SLAttribute attri)
        {
            float point = 0;
            foreach (KeyValuePair<SLAttri, CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat> pair in Singleton<CommonData>.Instance.AttriPointDic)
            {
                point += attri.GetAttri(pair.Key) * (float)pair.Value;
            }
            return (int)point;
        }

        public int GetPoint(EquipInfo equip)
        {
            return GetPoint(equip.FinalAttribute);
        }

        /// <summary>
        /// A roll of a colour's bonus ratio: the colour's RatioValue, varied by up to 20% either
        /// way, drawn anew on every call.
        /// </summary>
        public float GetRandomRatio(EquipColor color)
        {
            float ratio;
            if (!colorRatioDic.TryGetValue(color, out ratio))
            {
                return 0f;
            }
            return ratio * UnityEngine.Random.Range(0.8f, 1.2f);
        }

        /// <summary>
        /// The highest display quality level not above level (the lowest one when all are above).
        /// </summary>
        public int GetClosestLevel(int level)
        {
            int closest = int.MinValue;
            int lowest = int.MaxValue;
            foreach (EquipDisplayLevel display in LocalData.Instance.EquipDisplayData)
            {
                if (display.QualityLevel <= level && display.QualityLevel > closest)
                {
                    closest = display.QualityLevel;
                }
                if (display.QualityLevel < lowest)
                {
                    lowest = display.QualityLevel;
                }
            }
            if (closest != int.MinValue)
            {
                return closest;
            }
            return lowest == int.MaxValue ? level : lowest;
        }

        /// <summary>
        /// A new piece of the current class's equipment at the quality level closest to level,
        /// of the given colour; with matchCurHero only pieces the current hero can wear.
        /// Null when the table has no piece at all.
        /// </summary>
        public EquipInfo CreateEquip(int level, EquipColor color, bool matchCurHero)
        {
            List<EquipInfo> candidates = FindEquipOfLevel(level, matchCurHero);
            if (candidates.Count == 0)
            {
                return null;
            }
            EquipInfo equip = candidates[UnityEngine.Random.Range(0, candidates.Count)].GetCopy();
            equip.CreateColorAttribute(color);
            return equip;
        }

        public EquipInfo CreateEquipMatchCurHero(int level, EquipColor color)
        {
            return CreateEquip(level, color, true);
        }

        List<EquipInfo> FindEquipOfLevel(int level, bool matchCurHero)
        {
            List<EquipInfo> pool = CurEquipList.FindAll(e => !matchCurHero || e.MatchCurHero);
            List<EquipInfo> result = new List<EquipInfo>();
            // The pieces of the highest quality level not above level; else those of the lowest.
            int best = int.MinValue;
            int lowest = int.MaxValue;
            foreach (EquipInfo equip in pool)
            {
                if (equip.QualityLevel <= level && equip.QualityLevel > best)
                {
                    best = equip.QualityLevel;
                }
                if (equip.QualityLevel < lowest)
                {
                    lowest = equip.QualityLevel;
                }
            }
            int target = best != int.MinValue ? best : lowest;
            foreach (EquipInfo equip in pool)
            {
                if (equip.QualityLevel == target)
                {
                    result.Add(equip);
                }
            }
            return result;
        }

        /// <summary>
        /// A new forge offer for a forge slot (1..3): a MakeEquipData row drawn by its Chance gives
        /// the colour, the level bonus and the price. The offer is kept in the hero's forge slot
        /// and saved.
        /// </summary>
        public MakeEquipInfo CreateEquipToMake(int slot)
        {
            List<MakeEquipData> rows = LocalData.Instance.MakeEquipDataList;
            if (rows.Count == 0)
            {
                return new MakeEquipInfo(null, 0);
            }
            float total = 0;
            rows.ForEach(delegate (MakeEquipData r) { total += Math.Max(0, r.Chance); });
            MakeEquipData row = rows[rows.Count - 1];
            float roll = UnityEngine.Random.value * total;
            foreach (MakeEquipData r in rows)
            {
                if (r.Chance <= 0)
                {
                    continue;
                }
                if (roll < r.Chance)
                {
                    row = r;
                    break;
                }
                roll -= r.Chance;
            }
            EquipColor color = (EquipColor)Enum.Parse(typeof(EquipColor), row.Color);
            MakeEquipDataInfo makeData = new MakeEquipDataInfo(row.ID, row.MeltValue, color, row.ExtraLevel, row.Chance, row.DiamondPrice);
            EquipInfo equip = CreateEquip(makeData.FinalLevel, color, true);

            HeroInfo hero = User.Me.CurHero;
            hero.MakeEquipList[slot] = equip;
            hero.MakeEquipMeltCost[slot] = row.MeltValue;
            hero.SaveEquipData();
            return new MakeEquipInfo(equip, row.MeltValue, row.DiamondPrice);
        }

        /// <summary>
        /// Melts the given pieces that are in the bag; returns those melted and tells the guild
        /// tasks how many ("Melt_EquipNum").
        /// </summary>
        public List<EquipInfo> MeltSomeEquip(List<EquipInfo> equipList)
        {
            List<EquipInfo> melted = new List<EquipInfo>();
            HeroInfo hero = User.Me.CurHero;
            foreach (EquipInfo equip in equipList)
            {
                if (hero.BagEquipList.Contains(equip))
                {
                    equip.Melten();
                    melted.Add(equip);
                }
            }
            if (melted.Count > 0)
            {
                hero.SaveEquipData();
                Singleton<MessageManager>.Instance.CastEvent("Data", null, melted.Count, "Melt_EquipNum");
            }
            return melted;
        }

        public int GetTotalMeltValue(List<EquipInfo> equipList)
        {
            int total = 0;
            equipList.ForEach(delegate (EquipInfo equip) { total += equip.MeltValue; });
            return total;
        }
    }
}

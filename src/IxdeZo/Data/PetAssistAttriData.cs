/*
 * Pet assist attributes in three forms: a config row, a persisted progress record, and a runtime
 * PetAssistAttriInfo that reports itself as a passive skill. The runtime object is built either
 * from a config row or from save data; the save path looks up the config template in
 * PetManager.AllAssistAttriInfo by AttriID and lays the saved level, refine value and refine count
 * over a copy of it. RefineUp draws a weighted refine amount from LocalData.RefineNumDataList,
 * adds it to the stored refine value and raises Level once the threshold is reached. Total value,
 * fight power and the refine thresholds are worked out on each read from Level and PetManager
 * tables.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;

namespace IxdeZo.Data
{
    [Serializable]
    public class PetAssistAttriData
    {
        public int Id;

        public string Describe;

        public string DesTag;

        public float InitValue;

        public float DeltaValue;

        public string AttriQualityType;

        public int Weight;

        public string SkillEffect;
    }

    public class PetAssistAttriSaveData
    {
        public int AttriID;
        public int Level;
        public int CurrentRefineValue;
        public int RefineTimes;
    }

    public class PetAssistAttriInfo : ISkillData
    {
        //Level 属性等级
        public ObscuredInt Level;

        //当前属性精炼值
        public ObscuredInt CurrentRefineValue;

        //初始值
        public ObscuredFloat InitValue;

        //增幅值
        public ObscuredFloat DeltaValue;

        //属性编号
        public int AttriID;

        //父辈的稀有度
        public PetQualityType thisParent;

        public AttriQualityType QualityType;

        //值精炼出现的权值
        public ObscuredInt Weight;

        //精炼次数
        public ObscuredInt RefineTimes;

        public string AttriDescribe;

        public string DesTag;

        public PetAssistAttriInfo(PetAssistAttriData data)
        {
            DesTag = data.DesTag;
            AttriID = data.Id; //属性编号
            AttriDescribe = data.Describe; //属性描述

            InitValue = data.InitValue; //初始值
            DeltaValue = data.DeltaValue; //增量值

            Weight = data.Weight; //权值
            // No empty check here, unlike SkillEffect below: Enum.Parse throws unless the string
            // names an AttriQualityType member.
            QualityType = (AttriQualityType) Enum.Parse(typeof (AttriQualityType), data.AttriQualityType); //值类型

            if (!string.IsNullOrEmpty(data.SkillEffect)) //解析技能效果
            {
                SkillEffect = (RoleSkillEffect) Enum.Parse(typeof(RoleSkillEffect), data.SkillEffect);
            }
        }

        public PetAssistAttriInfo(PetAssistAttriSaveData data)
        {
            // Find returns null when no template has this AttriID, and GetCopy then throws, so the
            // config list must be loaded before any save data is restored. Working from a copy
            // keeps the list entry itself unchanged.
            var find =
                Singleton<PetManager>.Instance.AllAssistAttriInfo.Find(t => t.AttriID == data.AttriID).GetCopy();

            DesTag = find.DesTag;
            AttriID = find.AttriID; //属性编号
            AttriDescribe = find.AttriDescribe; //属性描述

            InitValue = find.InitValue; //初始值
            DeltaValue = find.DeltaValue; //增量值

            QualityType = find.QualityType; //值类型

            Weight = find.Weight; //权值

            SkillEffect = find.SkillEffect;

            Level = data.Level;
            RefineTimes = data.RefineTimes;
            CurrentRefineValue = data.CurrentRefineValue;
        }

        public string SkillName
        {
            get { return AttriDescribe; }
        }

        public SkillType SkillType
        {
            get { return SkillType.Passive; }
        }

        public RoleSkillEffect SkillEffect { get; private set; }

        public int SkillID
        {
            // Offsets the attribute id so it yields a separate skill id, e.g. AttriID 3 gives
            // SkillID 1003.
            get { return AttriID + 1000; }
        }

        public float SkillCD
        {
            get { return 1; }
        }

        public float SkillLastTime
        {
            get { return 0; }
        }

        public float SkillValue
        {
            get { return TotalValue; }
        }

        public float SkillFixDamage
        {
            get { return 1; }
        }

        public PetAttriType AssistantType
        {
            // Casts the id straight to the enum, so attribute ids must equal PetAttriType values.
            get { return (PetAttriType) AttriID; }
        }

        public int PetAttriPower
        {
            get
            {
                // Power per level for the quality type times Level, e.g. a table value of 20 at
                // Level 3 gives 60.
                return Singleton<PetManager>.Instance.PetAttriFightDic[QualityType]*Level;
            }
        }

        //总值
        public ObscuredFloat TotalValue
        {
            // Grows linearly with Level, e.g. InitValue 10, DeltaValue 2, Level 3 gives 16; the
            // factor 1 leaves the sum unchanged.
            get { return (InitValue + DeltaValue*Level)*1; }
        }

        //下次精炼需要精炼值的数量
        public ObscuredInt NextAttriRefineNum
        {
            get
            {
                // Refine value needed to reach Level + 1 for the parent's rarity; RefineUp treats
                // -1 from here as having no next level.
                return Singleton<PetManager>.Instance.GetRefineNum(Level + 1, thisParent);
            }
        }

        //升下一级需要的数量
        public ObscuredInt NextLevelNum
        {
            get {
                return Singleton<PetManager>.Instance.GetRefineLevelNum(Level + 1, thisParent);
            }
        }

        //属性按权值随机提升
        public PetAttributeResult RefineUp()
        {
            // No next level, so nothing is drawn or changed and callers get null.
            if (NextAttriRefineNum == -1)
            {
                return null;
            }

            var refineChoices = new List<RandomObject>();
            foreach (var redefineData in MonoSingleton<LocalData>.Instance.RefineNumDataList)
            {
                var obj = new RandomObject();
                obj.Id = redefineData.RefineResult;
                obj.Weight = redefineData.Weight;

                // Entries with zero or negative weight are left out, so they are never drawn.
                if (obj.Weight > 0)
                {
                    refineChoices.Add(obj);
                }
            }

            var result = new PetAttributeResult();
            result.RefineNum = RandomHelper.GetRandomList(refineChoices, 1)[0].Id;
            result.IsLevelUp = false;

            // The compare runs before Level rises, against the threshold for Level + 1, and the
            // value is not reset: e.g. 8 plus a draw of 3 against a threshold of 10 gives 11 and
            // one level, with 11 carried forward. Each call raises at most one level.
            CurrentRefineValue += result.RefineNum;
            if (CurrentRefineValue >= NextAttriRefineNum)
            {
                Level++;
                result.IsLevelUp = true;
            }

            // Counts every call that got past the max-level check, whether or not the level rose.
            RefineTimes += 1;

            return result;
        }

        public string LocalDes {
            get
            {
                // DesTag serves as the format pattern and the current total is filled into it.
                return LocalizationHelper.FormatString(DesTag, TotalValue);
            }
        }

        /// <summary>
        /// Only the id and progress fields are saved; everything else is rebuilt from the config
        /// template when this record is loaded.
        /// </summary>
        public PetAssistAttriSaveData GetSaveData()
        {
            return new PetAssistAttriSaveData
            {
                AttriID = AttriID,
                Level = Level,
                CurrentRefineValue = CurrentRefineValue,
                RefineTimes = RefineTimes
            };
        }

        public PetAssistAttriInfo GetCopy()
        {
            return (PetAssistAttriInfo) MemberwiseClone();
        }

        public void SetAttriLevel(int level)
        {
            Level = level;
        }
    }
}

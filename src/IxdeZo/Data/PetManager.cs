/*
 * Keeps all pet state for the current hero: per-pet progress objects, fragment counts, which pets
 * occupy the assist slots, and lookup tables built from LocalData for costs, caps and power
 * values. Actions such as generating, slotting, washing, refining, feeding and reborn change
 * PetInfo objects, spend or grant items through ItemManager, cast "Data" events, and persist
 * through paired Save methods that write locally and send to ServerDataManager. Load methods read
 * the same lists back, locally or from server JSON, and depend on AllPetList already holding every
 * pet id. PetFragDic is keyed by the PetInfo instances in AllPetList, so it must be rebuilt
 * whenever AllPetList is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Role;
using IxdeZo.Utils;
using LitJson;
using FensaVel.Guider;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Hotfix]
    [LuaCallCSharp]
    public class PetManager : Singleton<PetManager>
    {
        /// <summary>
        /// Every pet from the AllPetData table, keyed by PetId; the Save and Load methods and the
        /// fragment lookups all index through it, so an unknown id throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, PetInfo> AllPetList;
        /// <summary>
        /// A second set of PetInfo objects built from the same rows as AllPetList but as separate
        /// instances; only InitLocalData fills it.
        /// </summary>
        public Dictionary<int, PetInfo> TempPetList;
        /// <summary>
        /// Power value per attribute quality, parsed from PetPowerAttriList.
        /// </summary>
        public Dictionary<AttriQualityType, int> PetAttriFightDic;
        /// <summary>
        /// These three quality-keyed tables are all filled from PetSkillPowerDataList rows, one
        /// entry per parsed Quality string.
        /// </summary>
        public Dictionary<PetQualityType, int> PetPowerDic;
        public Dictionary<PetQualityType, int> PetReFineMaxLevel;
        public Dictionary<PetQualityType, int> PetRankMaxLevel;
        /// <summary>
        /// Life and attack values per rank, keyed by the PetRankUpData row Id.
        /// </summary>
        public Dictionary<int, float> PetRankLife;
        public Dictionary<int, float> PetRankAttack;
        /// <summary>
        /// Template attributes that GetRandomAttribute draws from by weight.
        /// </summary>
        public List<PetAssistAttriInfo> AllAssistAttriInfo;
        public List<PetSkillInfo> AllPetSkillInfo;
        /// <summary>
        /// Pets counted as obtained: rebuilt on load from pets with CurrentStar of 1 or more, and
        /// appended by GeneratePet.
        /// </summary>
        public List<PetInfo> CurrentPetList;
        /// <summary>
        /// Assist slots keyed from 1 upward; a null value is an empty slot. The save code walks
        /// keys 1..Count, so keys must stay contiguous.
        /// </summary>
        public Dictionary<int, PetInfo> CurrentPetSlot;
        /// <summary>
        /// Fragment count per pet, keyed by the PetInfo instance rather than the id, held as
        /// ObscuredInt.
        /// </summary>
        public Dictionary<PetInfo, ObscuredInt> PetFragDic;

        public PetManager()
        {
            this.AllPetList = new Dictionary<int, PetInfo>();
            this.TempPetList = new Dictionary<int, PetInfo>();
            this.PetAttriFightDic = new Dictionary<AttriQualityType, int>();
            this.PetPowerDic = new Dictionary<PetQualityType, int>();
            this.PetReFineMaxLevel = new Dictionary<PetQualityType, int>();
            this.PetRankMaxLevel = new Dictionary<PetQualityType, int>();
            this.PetRankLife = new Dictionary<int, float>();
            this.PetRankAttack = new Dictionary<int, float>();
            this.AllAssistAttriInfo = new List<PetAssistAttriInfo>();
            this.AllPetSkillInfo = new List<PetSkillInfo>();
            this.CurrentPetList = new List<PetInfo>();
            this.CurrentPetSlot = new Dictionary<int, PetInfo>();
            this.PetFragDic = new Dictionary<PetInfo, ObscuredInt>();
            // Runs last so the slot dictionary already exists when slot 1 is added.
            this.InitClassData();
        }

        public void Register(string type)
        {
            // Subscribes EventHandler to the given message type through MessageManager.
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), type);
        }

        public void Obsolete()
        {
        }

        /// <summary>
        /// Each listed key results in a save of pets and slots plus a power refresh. Keys such as
        /// GeneratePet, RebornPet, PetLevelUp, PetLevelUpOne, AddPetFrag and UsePetFrag are not in
        /// the list and do not trigger it.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (key == "BackPet" || key == "UpPet" || key == "WashPetAttribute" || key == "RefinePetAttribute" || key == "PetSkillUp" || key == "PetUpOneLevel" || key == "PetStarUp" || key == "GoldPet" || key == "PetRankUp")
            {
                this.RefreshPetInfo();
            }
        }

        /// <summary>
        /// Sums two parts: the PetAttriPower of every assist attribute on slotted pets, then the
        /// PetSkillPower of each slotted pet. Empty slots add nothing, so with no pet slotted the
        /// result is 0.
        /// </summary>
        public int GetAllPetsFightPower()
        {
            int totalPower = 0;
            foreach (PetAssistAttriInfo attri in this.AllPetAssistAttri)
            {
                if (attri != null)
                {
                    totalPower += attri.PetAttriPower;
                }
            }

            foreach (KeyValuePair<int, PetInfo> slot in this.CurrentPetSlot)
            {
                if (slot.Value != null)
                {
                    totalPower += slot.Value.PetSkillPower;
                }
            }

            return totalPower;
        }

        /// <summary>
        /// Built anew on every read by joining the CurrentAssistAttri lists of all non-empty slots,
        /// so it reflects slot changes at once but allocates a list each time.
        /// </summary>
        public List<PetAssistAttriInfo> AllPetAssistAttri
        {
            get
            {
                List<PetAssistAttriInfo> tempAttriList = new List<PetAssistAttriInfo>();
                foreach (KeyValuePair<int, PetInfo> slot in this.CurrentPetSlot)
                {
                    if (slot.Value != null)
                    {
                        slot.Value.CurrentAssistAttri.ForEach(delegate(PetAssistAttriInfo t) { tempAttriList.Add(t); });
                    }
                }

                return tempAttriList;
            }
        }

        /// <summary>
        /// Sums TotalValue over slotted attributes of type AddGold; for example two such attributes
        /// of 0.05 and 0.1 give 0.15. The float converts implicitly to ObscuredFloat.
        /// </summary>
        public ObscuredFloat AddMoneyNum
        {
            get
            {
                List<PetAssistAttriInfo> goldAttris = this.AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddGold);
                float total = 0f;
                goldAttris.ForEach(delegate(PetAssistAttriInfo t) { total += t.TotalValue; });
                return total;
            }
        }

        /// <summary>
        /// Same summing as AddMoneyNum, over AddEquipRate attributes.
        /// </summary>
        public ObscuredFloat AddEquipDrop
        {
            get
            {
                List<PetAssistAttriInfo> dropAttris = this.AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddEquipRate);
                float total = 0f;
                dropAttris.ForEach(delegate(PetAssistAttriInfo t) { total += t.TotalValue; });
                return total;
            }
        }

        /// <summary>
        /// Same summing as AddMoneyNum, over AddExp attributes.
        /// </summary>
        public ObscuredFloat RefreshExpNum
        {
            get
            {
                List<PetAssistAttriInfo> expAttris = this.AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddExp);
                float total = 0f;
                expAttris.ForEach(delegate(PetAssistAttriInfo t) { total += t.TotalValue; });
                return total;
            }
        }

        [SingletonData("Init")]
        public override void InitLocalData()
        {
            // Clears every table first because Dictionary.Add below throws on a key that is
            // already present, which would happen on a second run.
            this.AllPetList.Clear();
            this.AllAssistAttriInfo.Clear();
            this.AllPetSkillInfo.Clear();
            this.PetAttriFightDic.Clear();
            this.PetPowerDic.Clear();
            this.PetReFineMaxLevel.Clear();
            this.PetRankMaxLevel.Clear();
            this.TempPetList.Clear();
            this.PetRankLife.Clear();
            this.PetRankAttack.Clear();
            MonoSingleton<LocalData>.Instance.PetAttriDataList.ForEach(delegate (PetAssistAttriData t)
            {
                this.AllAssistAttriInfo.Add(new PetAssistAttriInfo(t));
            });
            MonoSingleton<LocalData>.Instance.PetSkillDataList.ForEach(delegate (PetSkillData t)
            {
                this.AllPetSkillInfo.Add(new PetSkillInfo(t));
            });
            // AllPetList and TempPetList are filled by separate passes, so each gets its own
            // PetInfo objects for the same PetId.
            MonoSingleton<LocalData>.Instance.AllPetData.ForEach(delegate (PetData t)
            {
                this.AllPetList.Add(t.PetId, new PetInfo(t));
            });
            MonoSingleton<LocalData>.Instance.AllPetData.ForEach(delegate (PetData t)
            {
                this.TempPetList.Add(t.PetId, new PetInfo(t));
            });
            MonoSingleton<LocalData>.Instance.PetRankUpList.ForEach(delegate (PetRankUpData t)
            {
                this.PetRankLife.Add(t.Id, t.Life);
            });
            MonoSingleton<LocalData>.Instance.PetRankUpList.ForEach(delegate (PetRankUpData t)
            {
                this.PetRankAttack.Add(t.Id, t.Attack);
            });
            // Rebuilt after AllPetList because its keys are the PetInfo instances just created;
            // entries keyed by old instances would no longer match any pet.
            this.PetFragDic.Clear();
            foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
            {
                if (this.PetFragDic.ContainsKey(entry.Value))
                {
                    this.PetFragDic[entry.Value] = 0;
                }
                else
                {
                    this.PetFragDic.Add(entry.Value, 0);
                }
            }

            MonoSingleton<LocalData>.Instance.PetSkillPowerDataList.ForEach(delegate (PetSkillPowerData t)
            {
                // Enum.Parse throws ArgumentException if a Quality string names no PetQualityType
                // member, and Add throws if two rows share a quality.
                this.PetPowerDic.Add((PetQualityType)Enum.Parse(typeof(PetQualityType), t.Quality), t.Value);
            });
            MonoSingleton<LocalData>.Instance.PetSkillPowerDataList.ForEach(delegate (PetSkillPowerData t)
            {
                this.PetReFineMaxLevel.Add((PetQualityType)Enum.Parse(typeof(PetQualityType), t.Quality), t.RefineMaxLevel);
            });
            MonoSingleton<LocalData>.Instance.PetSkillPowerDataList.ForEach(delegate (PetSkillPowerData t)
            {
                this.PetRankMaxLevel.Add((PetQualityType)Enum.Parse(typeof(PetQualityType), t.Quality), t.RankMaxLevel);
            });
            MonoSingleton<LocalData>.Instance.PetPowerAttriList.ForEach(delegate (PetAttriPowerData t)
            {
                this.PetAttriFightDic.Add((AttriQualityType)Enum.Parse(typeof(AttriQualityType), t.AttriQualityType), t.Value);
            });
            this.CurrentPetList.Clear();
        }

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            this.Register("Data");
        }

        /// <summary>
        /// Starts with a single empty slot, key 1; RefreshPetSlot and UnLockSlot add further keys
        /// later.
        /// </summary>
        public override void InitClassData()
        {
            this.CurrentPetSlot.Clear();
            for (int i = 1; i <= 1; i++)
            {
                this.CurrentPetSlot.Add(i, null);
            }
        }

        /// <summary>
        /// Resets only per-hero state (pet list, obtained list, fragments, skills, slots) and
        /// leaves the quality and rank tables from InitLocalData in place.
        /// </summary>
        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            this.AllPetList.Clear();
            this.CurrentPetList.Clear();
            this.PetFragDic.Clear();
            this.AllPetSkillInfo.Clear();
            MonoSingleton<LocalData>.Instance.PetSkillDataList.ForEach(delegate (PetSkillData t)
            {
                this.AllPetSkillInfo.Add(new PetSkillInfo(t));
            });
            MonoSingleton<LocalData>.Instance.AllPetData.ForEach(delegate (PetData t)
            {
                this.AllPetList.Add(t.PetId, new PetInfo(t));
            });
            // The fragment table is rebuilt after AllPetList for the same reason as in
            // InitLocalData: its keys are the new PetInfo instances.
            foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
            {
                if (this.PetFragDic.ContainsKey(entry.Value))
                {
                    this.PetFragDic[entry.Value] = 0;
                }
                else
                {
                    this.PetFragDic.Add(entry.Value, 0);
                }
            }

            // Restores the single empty slot, key 1, as InitClassData does.
            this.CurrentPetSlot.Clear();
            int i = 1;
            while (i <= 1)
            {
                this.CurrentPetSlot.Add(i, null);
                i++;
            }
        }

        /// <summary>
        /// Returns -1 outside 1..max refine level for the quality, otherwise the cumulative cost up
        /// to level. It sums NeedNum over PetAttriRefineList rows in list order and stops at the
        /// first row above level, so rows must be sorted by CurLevel. Example: rows needing 2, 3
        /// and 5 for levels 1 to 3 give 5 for level 2.
        /// </summary>
        public int GetRefineNum(int level, PetQualityType type)
        {
            // The indexer throws KeyNotFoundException if the quality has no entry in
            // PetReFineMaxLevel.
            int maxLevel = PetReFineMaxLevel[type];
            if (level > maxLevel || level <= 0)
            {
                return -1;
            }
            else
            {
                int total = 0;
                foreach (PetUpData row in MonoSingleton<LocalData>.Instance.PetAttriRefineList)
                {
                    if (row.CurLevel <= level)
                    {
                        total += row.NeedNum;
                    }
                    else
                    {
                        break;
                    }
                }

                return total;
            }
        }

        /// <summary>
        /// Cost of the single step at level, not the running total. Find returns null when no row
        /// has that CurLevel, so a level inside the cap but missing from the table throws on
        /// .NeedNum.
        /// </summary>
        public ObscuredInt GetRefineLevelNum(int level, PetQualityType type)
        {
            int maxLevel = PetReFineMaxLevel[type];
            if (level > maxLevel || level <= 0)
            {
                return -1;
            }
            else
            {
                return MonoSingleton<LocalData>.Instance.PetAttriRefineList.Find(t => t.CurLevel == level).NeedNum;
            }
        }

        /// <summary>
        /// Only rows whose Id matches the pet's PetID count; their number is the level cap. Rows
        /// for that pet are expected to carry CurLevel 1..count, or Find yields null.
        /// </summary>
        public ObscuredInt GetStarUpNum(PetInfo pet, int level)
        {
            List<PetUpData> starRows = MonoSingleton<LocalData>.Instance.PetStarUpList.FindAll(t => t.Id == pet.PetID);
            int count = starRows.Count;
            if (level > count || level <= 0)
            {
                return -1;
            }
            else
            {
                return starRows.Find(t => t.CurLevel == level).NeedNum;
            }
        }

        /// <summary>
        /// Cumulative experience up to level, capped by the row count of PetLevelUpList; the
        /// running sum works as in GetRefineNum and also needs ascending CurLevel order.
        /// </summary>
        public ObscuredInt GetLevelUpNum(int level)
        {
            int count = MonoSingleton<LocalData>.Instance.PetLevelUpList.Count;
            if (level > count || level <= 0)
            {
                return -1;
            }
            else
            {
                int totalExp = 0;
                foreach (PetUpData row in MonoSingleton<LocalData>.Instance.PetLevelUpList)
                {
                    if (row.CurLevel <= level)
                    {
                        totalExp += row.NeedNum;
                    }
                    else
                    {
                        break;
                    }
                }

                return totalExp;
            }
        }

        /// <summary>
        /// Cap comes from the quality table, while the cost row is matched by Id == rank in
        /// PetRankUpList.
        /// </summary>
        public ObscuredInt GetRankUpNum(int rank, PetQualityType petType)
        {
            int maxRank = PetRankMaxLevel[petType];
            if (rank > maxRank || rank <= 0)
            {
                return -1;
            }
            else
            {
                return MonoSingleton<LocalData>.Instance.PetRankUpList.Find(t => t.Id == rank).NeedNum;
            }
        }

        /// <summary>
        /// Single-level cost from PetLevelUpList; the cumulative version is GetLevelUpNum.
        /// </summary>
        public ObscuredInt GetLevelNum(int level)
        {
            int count = MonoSingleton<LocalData>.Instance.PetLevelUpList.Count;
            if (level > count || level <= 0)
            {
                return -1;
            }
            else
            {
                return MonoSingleton<LocalData>.Instance.PetLevelUpList.Find(t => t.CurLevel == level).NeedNum;
            }
        }

        /// <summary>
        /// Cap is the total row count of PetSkillUpList, and the cost is the row whose CurLevel
        /// equals level.
        /// </summary>
        public ObscuredInt GetSkillUpNum(int level)
        {
            int count = MonoSingleton<LocalData>.Instance.PetSkillUpList.Count;
            if (level > count || level <= 0)
            {
                return -1;
            }
            else
            {
                return MonoSingleton<LocalData>.Instance.PetSkillUpList.Find(t => t.CurLevel == level).NeedNum;
            }
        }

        /// <summary>
        /// Two lookups: id to PetInfo in AllPetList, then that instance in PetFragDic. An unknown
        /// id throws.
        /// </summary>
        public ObscuredInt GetPetFragNum(int id)
        {
            return this.PetFragDic[this.AllPetList[id]];
        }

        /// <summary>
        /// Order of steps: the count is updated first, so the event, the save and the log all see
        /// the new total; the log is given the balance after adding.
        /// </summary>
        public void AddPetFragNum(int id, int num, RewardSourceType itemsource = RewardSourceType.Other)
        {
            this.PetFragDic[this.AllPetList[id]] = this.PetFragDic[this.AllPetList[id]] + num;
            Singleton<GameCountManager>.Instance.AddPet(id, num);
            Singleton<MessageManager>.Instance.CastEvent("Data", "AddPetFrag");
            this.SavePetFragData();
            IxviVexDataLog.LogItemProduce(id, this.AllPetList[id].PetName, num, this.PetFragDic[this.AllPetList[id]], itemsource, 10);
        }

        /// <summary>
        /// GameCountManager.CheckPet runs before the count changes. The amount is subtracted as
        /// given.
        /// </summary>
        public void UsePetFragNum(int id, int num)
        {
            Singleton<GameCountManager>.Instance.CheckPet(id);
            this.PetFragDic[this.AllPetList[id]] = this.PetFragDic[this.AllPetList[id]] - num;
            Singleton<MessageManager>.Instance.CastEvent("Data", "UsePetFrag");
            this.SavePetFragData();
            IxviVexDataLog.LogItemConsume(id, this.AllPetList[id].PetName, num, this.PetFragDic[this.AllPetList[id]], IxviVexDataLog.ItemConsumeType.Default, 10);
        }

        /// <summary>
        /// Fails with a message when fragments are below NextStarUnlockNum. On success it does not
        /// change PetFragDic; it adds the pet to CurrentPetList, calls Generate and marks it
        /// Available.
        /// </summary>
        public bool GeneratePet(PetInfo pet)
        {
            if (this.PetFragDic[pet] < pet.NextStarUnlockNum)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_307"));
                return false;
            }
            else
            {
                this.CurrentPetList.Add(pet);
                pet.Generate();
                pet.CurrentPetState = PetState.Available;
                Singleton<MessageManager>.Instance.CastEvent("Data", "GeneratePet");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_343", pet.LocalName);
                this.SavePetData();
                return true;
            }
        }

        /// <summary>
        /// The slot key must exist and hold a pet, or the first line throws. The pet is set
        /// Available before the slot is emptied, since the reference is lost afterwards.
        /// </summary>
        public void BackPet(int PetSlotId)
        {
            this.CurrentPetSlot[PetSlotId].CurrentPetState = PetState.Available;
            this.CurrentPetSlot[PetSlotId] = null;
            Singleton<MessageManager>.Instance.CastEvent("Data", "BackPet");
            string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_344", PetSlotId.ToString());
            this.SavePetSlotData();
            this.SavePetData();
        }

        /// <summary>
        /// Only Available pets can be slotted; any other state returns without change.
        /// </summary>
        public void UpPet(PetInfo pet)
        {
            if (pet.CurrentPetState == PetState.Available)
            {
                // Takes the first empty slot in key order 1..Count, saves both lists, and returns.
                for (int i = 1; i <= this.CurrentPetSlot.Count; i++)
                {
                    if (this.CurrentPetSlot[i] == null)
                    {
                        this.CurrentPetSlot[i] = pet;
                        pet.CurrentPetState = PetState.Assist;
                        Singleton<MessageManager>.Instance.CastEvent("Data", "UpPet");
                        this.SavePetSlotData();
                        this.SavePetData();
                        return;
                    }
                }

                // All slots full: the pet in slot 1 goes back to Available and is replaced.
                // Example: with three occupied slots, the new pet always lands in slot 1, never in
                // slot 2 or 3.
                this.CurrentPetSlot[1].CurrentPetState = PetState.Available;
                this.CurrentPetSlot[1] = null;
                this.CurrentPetSlot[1] = pet;
                pet.CurrentPetState = PetState.Assist;
                Singleton<MessageManager>.Instance.CastEvent("Data", "UpPet");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_345", pet.LocalName);
                this.SavePetSlotData();
                this.SavePetData();
            }
        }

        /// <summary>
        /// Saves pets and slots after GetGolden, since the slot save stores a copy of each slotted
        /// pet's data.
        /// </summary>
        public void GoldenPet(PetInfo pet)
        {
            pet.GetGolden();
            this.SavePetData();
            this.SavePetSlotData();
            Singleton<MessageManager>.Instance.CastEvent("Data", "GoldPet");
            string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_346", pet.LocalName);
        }

        public void RebornPetByItem(PetInfo pet)
        {
            pet.RebornPetByItem();
            Singleton<MessageManager>.Instance.CastEvent("Data", "RebornPet");
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_308"));
            this.SavePetSlotData();
            this.SavePetData();
        }

        /// <summary>
        /// Cost is one batch of PetWashNum units of item 23 per listed slot; for example 3 slots
        /// with PetWashNum 2 need 6. If the stock is short, nothing changes.
        /// </summary>
        public void WashAttriButes(List<int> theList, PetInfo pet)
        {
            if (Singleton<ItemManager>.Instance.GetItemNumById(23) < theList.Count * Singleton<PetDrawingManager>.Instance.PetWashNum)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_309"));
            }
            else
            {
                Singleton<ItemManager>.Instance.UseItem(Singleton<ItemManager>.Instance.GetItemInfoByID(23), theList.Count * Singleton<PetDrawingManager>.Instance.PetWashNum);
                foreach (int slotId in theList)
                {
                    // The refund is read from the old attribute before it is replaced: 60% of its
                    // RefineTimes, truncated. RefineTimes 4 gives (int)2.4 = 2 of item 24;
                    // RefineTimes 1 gives 0, so no item is added.
                    int refund = (int)(pet.AssistAttriInfoSlot[slotId].RefineTimes * 0.6f);
                    pet.AssistAttriInfoSlot[slotId] = this.GetRandomAttribute(pet);
                    if (refund > 0)
                    {
                        Singleton<ItemManager>.Instance.AddItemByID(24, refund, RewardSourceType.Pet);
                    }

                    // The new attribute starts with zero refines, so a later wash refunds nothing
                    // for refines made before it.
                    pet.AssistAttriInfoSlot[slotId].RefineTimes = 0;
                }

                Singleton<MessageManager>.Instance.CastEvent("Data", null, theList, "WashPetAttribute");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_347", pet.LocalName);
                this.SavePetData();
            }
        }

        /// <summary>
        /// Costs one item 24 per listed slot. Every slot is checked for being at cap
        /// (NextAttriRefineNum == -1) before any item is spent, so a capped slot cancels the whole
        /// call without a partial charge.
        /// </summary>
        public void RefineAttributes(List<int> theList, PetInfo pet)
        {
            if (Singleton<ItemManager>.Instance.GetItemNumById(24) < theList.Count)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_310"));
            }
            else
            {
                for (int i = 0; i < theList.Count; i++)
                {
                    if (pet.AssistAttriInfoSlot[theList[i]].NextAttriRefineNum == -1)
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_311"));
                        return;
                    }
                }

                Singleton<ItemManager>.Instance.UseItem(Singleton<ItemManager>.Instance.GetItemInfoByID(24), theList.Count);
                List<PetAttributeResult> results = new List<PetAttributeResult>();
                foreach (int slotId in theList)
                {
                    // RefineUp may return null; only non-null results, tagged with their slot id,
                    // go into the event payload.
                    PetAttributeResult petAttributeResult = pet.AssistAttriInfoSlot[slotId].RefineUp();
                    if (petAttributeResult != null)
                    {
                        petAttributeResult.SlotID = slotId;
                        results.Add(petAttributeResult);
                    }
                }

                Singleton<MessageManager>.Instance.CastEvent("Data", null, results, "RefinePetAttribute");
                string slotIdText = string.Empty;
                for (int j = 0; j < theList.Count; j++)
                {
                    slotIdText = slotIdText + theList[j] + ",";
                }

                string notice_msg = string.Format(LocalizationHelper.FormatString("LOCAL_TEXT_CS_348") + slotIdText, pet.LocalName);
                this.SavePetData();
            }
        }

        /// <summary>
        /// Weighted pick: every template becomes a RandomObject with its AttriID and Weight, one is
        /// drawn, and the template with that id is looked up again. Duplicate AttriIDs would make
        /// Find return the first match.
        /// </summary>
        public PetAssistAttriInfo GetRandomAttribute(PetInfo pet)
        {
            List<RandomObject> candidates = new List<RandomObject>();
            for (int i = 0; i < this.AllAssistAttriInfo.Count; i++)
            {
                RandomObject randomObject = new RandomObject();
                randomObject.Id = this.AllAssistAttriInfo[i].AttriID;
                randomObject.Weight = this.AllAssistAttriInfo[i].Weight;
                candidates.Add(randomObject);
            }

            int id = RandomHelper.GetRandomList<RandomObject>(candidates, 1)[0].Id;
            // The result of GetCopy gets thisParent set to the pet's quality before it is
            // returned.
            PetAssistAttriInfo copy = this.AllAssistAttriInfo.Find(t => t.AttriID == id).GetCopy();
            copy.thisParent = pet.ThisQuality;
            return copy;
        }

        /// <summary>
        /// Acts only on the first skill in PetSkillList; an empty list throws. UnLockNextStarNum of
        /// -1 marks the skill as at cap.
        /// </summary>
        public void PetSkillUp(PetInfo pet)
        {
            if (pet.PetSkillList[0].UnLockNextStarNum == -1)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_312"));
            }
            else
            {
                int cost = pet.PetSkillList[0].UnLockNextStarNum;
                if (Singleton<ItemManager>.Instance.GetItemNumById(25) >= cost)
                {
                    Singleton<ItemManager>.Instance.UseItem(25, cost);
                    // GetCopy is taken before SkillStarUP, so the event carries this value
                    // together with the upgraded skill.
                    PetSkillInfo copy = pet.PetSkillList[0].GetCopy();
                    pet.PetSkillList[0].SkillStarUP();
                    Singleton<MessageManager>.Instance.CastEvent("Data", copy, pet.PetSkillList[0], "PetSkillUp");
                    string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_349", pet.LocalName);
                    this.SavePetData();
                }
                else
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_313"));
                }
            }
        }

        /// <summary>
        /// Spends exactly one of the given feed item and adds its UsedValue as experience. The item
        /// count is not checked here.
        /// </summary>
        public void PetLevelUp(PetInfo pet, ItemInfo petFeed)
        {
            if (pet.NextLevelUpNum == -1)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_312"));
            }
            else
            {
                Singleton<ItemManager>.Instance.UseItem(petFeed, 1);
                pet.AddExp(petFeed.UsedValue);
                Singleton<MessageManager>.Instance.CastEvent("Data", "PetLevelUp");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_350", pet.LocalName);
                this.SavePetData();
            }
        }

        /// <summary>
        /// Only checks the cap; the rank-up itself and any cost are left to PetInfo.RankUp, and
        /// nothing is saved or cast here.
        /// </summary>
        public void PetRankUp(PetInfo pet)
        {
            if (pet.NextRankUpNum == -1)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_314"));
            }
            else
            {
                pet.RankUp();
            }
        }

        /// <summary>
        /// Fills the gap to the next level by trying feed items with ids 30 to 33 in that order,
        /// each used until the gap closes or its stock runs out.
        /// </summary>
        public void PetLevelUpOne(PetInfo pet)
        {
            if (pet.NextLevelUpNum == -1)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_221"));
            }
            else
            {
                // Example: NextLevelUpNum 500 and CurExp 250 give a gap of 250; with item 30 worth
                // 100 and stock 5, three are used, the gap becomes -50, and the loop stops before
                // item 31.
                int missingExp = pet.NextLevelUpNum - pet.CurExp;
                int feedIndex = 0;
                while (missingExp > 0 && feedIndex < 4)
                {
                    missingExp = this.UsePetFeed(missingExp, Singleton<ItemManager>.Instance.GetItemInfoByID(30 + feedIndex), pet);
                    feedIndex++;
                }

                // A gap left after all four items means the stock ran out; the experience already
                // fed is still kept and saved.
                if (missingExp > 0)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_315"));
                }

                Singleton<MessageManager>.Instance.CastEvent("Data", "PetLevelUpOne");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_350", pet.LocalName);
                this.SavePetData();
            }
        }

        /// <summary>
        /// Consumes one item at a time while the target is positive and stock remains, so it can
        /// overshoot; the return value is the remaining need and is negative on overshoot.
        /// </summary>
        public int UsePetFeed(int targetNum, ItemInfo petFeed, PetInfo pet)
        {
            while (targetNum > 0 && Singleton<ItemManager>.Instance.GetItemNumById(petFeed.ID) > 0)
            {
                targetNum -= petFeed.UsedValue;
                Singleton<ItemManager>.Instance.UseItem(petFeed, 1);
                pet.AddExp(petFeed.UsedValue);
            }

            return targetNum;
        }

        /// <summary>
        /// Saves pets and slots, then asks for a power update and for the hero's pets to be
        /// updated.
        /// </summary>
        public void RefreshPetInfo()
        {
            Singleton<PetManager>.Instance.SavePetData();
            Singleton<PetManager>.Instance.SavePetSlotData();
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Pet");
            IxdeZo.Utils.Singleton<RoleManager>.Instance.MyHero().UpdatePets();
        }

        /// <summary>
        /// Slot count is 1 plus UpgradeLevel, clamped to 3: UpgradeLevel 0 gives 1 slot, 1 gives 2,
        /// 5 gives 3. Existing slots are kept.
        /// </summary>
        public void RefreshPetSlot()
        {
            int slotCount = 1;
            slotCount += Singleton<UpgradeManager>.Instance.UpgradeLevel;
            slotCount = ((slotCount > 3) ? 3 : slotCount);
            for (int i = 1; i <= slotCount; i++)
            {
                this.UnLockSlot(i);
            }
        }

        /// <summary>
        /// Adds an empty slot only when the key is absent, so repeated calls do not reset an
        /// occupied slot.
        /// </summary>
        public void UnLockSlot(int id)
        {
            if (!this.CurrentPetSlot.ContainsKey(id))
            {
                this.CurrentPetSlot.Add(id, null);
            }
        }

        /// <summary>
        /// Does nothing without pending eggs. If PetCommon is unlocked, the eggs are used and the
        /// rewards shown; otherwise the message names the stage at which that module unlocks.
        /// </summary>
        public void OpenEggWhenGuider()
        {
            if (Singleton<PetDrawingManager>.Instance.CurrentPetEggList != null && Singleton<PetDrawingManager>.Instance.CurrentPetEggList.Count != 0)
            {
                if (Singleton<GuiderManager>.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon))
                {
                    List<CommonRewardData> outData = Singleton<PetDrawingManager>.Instance.UsePetEgg();
                    RewardHelper.ShowPetChest(outData, "PetEgg");
                }
                else
                {
                    string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_351", Singleton<GuiderManager>.Instance.AllModuleUnlockData[ModuleEnum.PetCommon].UnlockStage.ToString());
                    MessageHelper.ShowShortMessage(notice_msg);
                }
            }
        }

        /// <summary>
        /// Slots are cleared and re-created empty from the upgrade level, so no pet stays slotted.
        /// Pets not in Lock go through RebornPet and become Available; locked pets only get level
        /// and experience set to 0.
        /// </summary>
        public void RebornPet()
        {
            this.CurrentPetSlot.Clear();
            this.RefreshPetSlot();
            foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
            {
                if (entry.Value.CurrentPetState != PetState.Lock)
                {
                    entry.Value.RebornPet();
                    entry.Value.CurrentPetState = PetState.Available;
                }
                else
                {
                    entry.Value.CurrentLevel = 0;
                    entry.Value.CurExp = 0;
                }
            }

            this.SavePetData();
            this.SavePetSlotData();
        }

        /// <summary>
        /// Writes one entry per pet in PetFragDic, zero counts included, to local storage and to
        /// the server.
        /// </summary>
        public void SavePetFragData()
        {
            List<PetFragSaveData> saveList = new List<PetFragSaveData>();
            foreach (KeyValuePair<PetInfo, ObscuredInt> frag in this.PetFragDic)
            {
                PetFragSaveData petFragSaveData = new PetFragSaveData();
                petFragSaveData.PetId = frag.Key.PetID;
                petFragSaveData.Value = frag.Value;
                saveList.Add(petFragSaveData);
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetFragSaveData", saveList);
            Singleton<ServerDataManager>.Instance.SaveServerPetFragData(saveList);
        }

        /// <summary>
        /// Saved entries overwrite counts of pets present in AllPetList; a saved PetId not in
        /// AllPetList throws. With no save, the zeros set at init stay.
        /// </summary>
        [SingletonData("LoadData")]
        public void LoadPetFragData()
        {
            List<PetFragSaveData> saveList = LocalSaveDataManager.Instance.LoadHeroDataList<PetFragSaveData>("_PetFragSaveData");
            if (saveList != null)
            {
                foreach (PetFragSaveData saved in saveList)
                {
                    PetInfo key = this.AllPetList[saved.PetId];
                    this.PetFragDic[key] = saved.Value;
                }
            }
        }

        /// <summary>
        /// Expects data["petData"]["PetFragData"] to hold a JSON array text; missing keys fail in
        /// JsonData's indexer.
        /// </summary>
        public void LoadPetFragDataFromServer(JsonData data)
        {
            JsonData petData = data["petData"];
            List<PetFragSaveData> saveList = JsonHelper.JsonToClasses<PetFragSaveData>(petData["PetFragData"].ToString());
            if (saveList != null)
            {
                foreach (PetFragSaveData saved in saveList)
                {
                    PetInfo key = this.AllPetList[saved.PetId];
                    this.PetFragDic[key] = saved.Value;
                }
            }
        }

        /// <summary>
        /// Local-only variant: writes the same list as SavePetData() but hands it to the caller
        /// instead of sending it to the server.
        /// </summary>
        public void SavePetData(out List<PetSaveData> outSaveList)
        {
            List<PetSaveData> saveList = new List<PetSaveData>();
            foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
            {
                saveList.Add(entry.Value.GetSaveData());
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetSaveData", saveList);
            outSaveList = saveList;
        }

        public void SavePetData()
        {
            List<PetSaveData> saveList = new List<PetSaveData>();
            foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
            {
                saveList.Add(entry.Value.GetSaveData());
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetSaveData", saveList);
            Singleton<ServerDataManager>.Instance.SaveServerPetData(saveList);
        }

        /// <summary>
        /// Saved data is applied first, then every pet, including those without saved data, gets
        /// FixPetLevel, and CurrentPetList is rebuilt from pets with at least one star. With no
        /// save the list stays empty.
        /// </summary>
        [SingletonData("LoadData")]
        public void LoadPetSaveData()
        {
            this.CurrentPetList.Clear();
            List<PetSaveData> saveList = LocalSaveDataManager.Instance.LoadHeroDataList<PetSaveData>("_PetSaveData");
            if (saveList != null)
            {
                saveList.ForEach(delegate (PetSaveData t)
                {
                    this.AllPetList[t.PetId].ResolveData(t);
                });
                foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
                {
                    entry.Value.FixPetLevel();
                    if (entry.Value.CurrentStar >= 1)
                    {
                        this.CurrentPetList.Add(entry.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as LoadPetSaveData, reading the list from data["petData"]["PetData"].
        /// </summary>
        public void LoadPetDataFromServer(JsonData data)
        {
            this.CurrentPetList.Clear();
            JsonData petData = data["petData"];
            List<PetSaveData> saveList = JsonHelper.JsonToClasses<PetSaveData>(petData["PetData"].ToString());
            if (saveList != null)
            {
                saveList.ForEach(delegate (PetSaveData t)
                {
                    this.AllPetList[t.PetId].ResolveData(t);
                });
                foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
                {
                    entry.Value.FixPetLevel();
                    if (entry.Value.CurrentStar >= 1)
                    {
                        this.CurrentPetList.Add(entry.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Local-only variant of SavePetSlotData that returns the list to the caller.
        /// </summary>
        public void SavePetSlotData(out List<PetSaveData> outSaveData)
        {
            List<PetSaveData> saveList = new List<PetSaveData>();
            int slotIndex = 0;
            // Walks keys 1..Count and skips empty slots, so the saved list is compacted: slots {1:
            // empty, 2: A, 3: B} save as [A, B]. A missing key in that range throws.
            while (slotIndex < this.CurrentPetSlot.Count)
            {
                if (this.CurrentPetSlot[slotIndex + 1] != null)
                {
                    PetSaveData saveData = this.CurrentPetSlot[slotIndex + 1].GetSaveData();
                    saveList.Add(saveData);
                }

                slotIndex++;
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetSlotSaveData", saveList);
            outSaveData = saveList;
        }

        public void SavePetSlotData()
        {
            List<PetSaveData> saveList = new List<PetSaveData>();
            int slotIndex = 0;
            while (slotIndex < this.CurrentPetSlot.Count)
            {
                if (this.CurrentPetSlot[slotIndex + 1] != null)
                {
                    PetSaveData saveData = this.CurrentPetSlot[slotIndex + 1].GetSaveData();
                    saveList.Add(saveData);
                }

                slotIndex++;
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetSlotSaveData", saveList);
            Singleton<ServerDataManager>.Instance.SaveServerPetSlotData(saveList);
        }

        /// <summary>
        /// Every Assist pet is first set back to Available, even when nothing was saved, so no
        /// stale assist state remains. Saved pets then fill slots from 1 in saved order, so a gap
        /// before saving is closed on load.
        /// </summary>
        [SingletonData("LoadData")]
        public void LoadPetSlotSaveData()
        {
            List<PetSaveData> saveList = LocalSaveDataManager.Instance.LoadHeroDataList<PetSaveData>("_PetSlotSaveData");
            foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
            {
                if (entry.Value.CurrentPetState == PetState.Assist)
                {
                    entry.Value.CurrentPetState = PetState.Available;
                }
            }

            if (saveList != null && saveList.Count != 0)
            {
                for (int i = 1; i <= saveList.Count; i++)
                {
                    PetInfo petInfo = this.AllPetList[saveList[i - 1].PetId];
                    petInfo.CurrentPetState = PetState.Assist;
                    // The dictionary indexer adds the key when absent, so a save holding more pets
                    // than the current slot count creates the extra slots.
                    this.CurrentPetSlot[i] = petInfo;
                }
            }
        }

        /// <summary>
        /// Unlike the local loader, Assist states are reset only when the server list is non-empty;
        /// an empty list leaves slots and states unchanged.
        /// </summary>
        public void LoadPetSlotDataFromServer(JsonData data)
        {
            JsonData petData = data["petData"];
            List<PetSaveData> saveList = JsonHelper.JsonToClasses<PetSaveData>(petData["PetSlotData"].ToString());
            if (saveList != null && saveList.Count != 0)
            {
                foreach (KeyValuePair<int, PetInfo> entry in this.AllPetList)
                {
                    if (entry.Value.CurrentPetState == PetState.Assist)
                    {
                        entry.Value.CurrentPetState = PetState.Available;
                    }
                }

                for (int i = 1; i <= saveList.Count; i++)
                {
                    PetInfo petInfo = this.AllPetList[saveList[i - 1].PetId];
                    petInfo.CurrentPetState = PetState.Assist;
                    this.CurrentPetSlot[i] = petInfo;
                }
            }
        }
    }
}

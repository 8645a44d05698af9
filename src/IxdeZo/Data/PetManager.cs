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
        public Dictionary<int, PetInfo> AllPetList;
        public Dictionary<int, PetInfo> TempPetList;
        public Dictionary<AttriQualityType, int> PetAttriFightDic;
        public Dictionary<PetQualityType, int> PetPowerDic;
        public Dictionary<PetQualityType, int> PetReFineMaxLevel;
        public Dictionary<PetQualityType, int> PetRankMaxLevel;
        public Dictionary<int, float> PetRankLife;
        public Dictionary<int, float> PetRankAttack;
        public List<PetAssistAttriInfo> AllAssistAttriInfo;
        public List<PetSkillInfo> AllPetSkillInfo;
        public List<PetInfo> CurrentPetList;
        public Dictionary<int, PetInfo> CurrentPetSlot;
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
            this.InitClassData();
        }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Each of these data events causes a save and a power refresh.
            if (key == "BackPet" || key == "UpPet" || key == "WashPetAttribute" || key == "RefinePetAttribute" || key == "PetSkillUp" || key == "PetUpOneLevel" || key == "PetStarUp" || key == "GoldPet" || key == "PetRankUp")
            {
                this.RefreshPetInfo();
            }
        }

        /// <summary>
        /// Total power is the attribute power of every slotted pet's assist attributes plus each
        /// slotted pet's skill power. Empty slots add nothing.
        /// </summary>
        public int GetAllPetsFightPower()
        {
            int num = 0;
            using (List<PetAssistAttriInfo>.Enumerator enumerator = this.AllPetAssistAttri.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PetAssistAttriInfo current = enumerator.Current;
                    bool flag = current != null;
                    if (flag)
                    {
                        num += current.PetAttriPower;
                    }
                }
            }

            using (Dictionary<int, PetInfo>.Enumerator enumerator2 = this.CurrentPetSlot.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    KeyValuePair<int, PetInfo> current2 = enumerator2.Current;
                    bool flag2 = current2.Value != null;
                    if (flag2)
                    {
                        num += current2.Value.PetSkillPower;
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// A new list is built on every read from the pets in slots. Adding to it does not change
        /// any pet.
        /// </summary>
        public List<PetAssistAttriInfo> AllPetAssistAttri
        {
            get
            {
                List<PetAssistAttriInfo> tempAttriList = new List<PetAssistAttriInfo>();
                using (Dictionary<int, PetInfo>.Enumerator enumerator = this.CurrentPetSlot.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<int, PetInfo> current = enumerator.Current;
                        bool flag = current.Value != null;
                        if (flag)
                        {
                            current.Value.CurrentAssistAttri.ForEach(delegate(PetAssistAttriInfo t) { tempAttriList.Add(t); });
                        }
                    }
                }

                return tempAttriList;
            }
        }

        /// <summary>
        /// This sums TotalValue over all slotted AddGold attributes, and is 0 when there are none.
        /// </summary>
        public ObscuredFloat AddMoneyNum
        {
            get
            {
                List<PetAssistAttriInfo> list = this.AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddGold);
                float result = 0f;
                list.ForEach(delegate(PetAssistAttriInfo t) { result += (float)t.TotalValue; });
                return result;
            }
        }

        public ObscuredFloat AddEquipDrop
        {
            get
            {
                List<PetAssistAttriInfo> list = this.AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddEquipRate);
                float result = 0f;
                list.ForEach(delegate(PetAssistAttriInfo t) { result += (float)t.TotalValue; });
                return result;
            }
        }

        public ObscuredFloat RefreshExpNum
        {
            get
            {
                List<PetAssistAttriInfo> list = this.AllPetAssistAttri.FindAll(t => t.AssistantType == PetAttriType.AddExp);
                float result = 0f;
                list.ForEach(delegate(PetAssistAttriInfo t) { result += (float)t.TotalValue; });
                return result;
            }
        }

        [SingletonData("Init")]
        public override void InitLocalData()
        {
            // The dictionaries are cleared before refilling because Add throws on a duplicate key.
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
            // AllPetList and TempPetList hold separate PetInfo objects built from the same data.
            // Changes to one do not show in the other.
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
            this.PetFragDic.Clear();
            // Every configured pet starts at 0 fragments. LoadPetFragData later overwrites the
            // saved ones.
            using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, PetInfo> current = enumerator.Current;
                    bool flag = this.PetFragDic.ContainsKey(current.Value);
                    if (flag)
                    {
                        this.PetFragDic[current.Value] = 0;
                    }
                    else
                    {
                        this.PetFragDic.Add(current.Value, 0);
                    }
                }
            }

            MonoSingleton<LocalData>.Instance.PetSkillPowerDataList.ForEach(delegate (PetSkillPowerData t)
            {
                // Enum.Parse throws if a configured quality name is not a PetQualityType member.
                // Add throws if a quality appears twice.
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

        public override void InitClassData()
        {
            this.CurrentPetSlot.Clear();
            // Only slot 1 exists at first. RefreshPetSlot adds more as upgrades allow.
            for (int i = 1; i <= 1; i++)
            {
                this.CurrentPetSlot.Add(i, null);
            }
        }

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
            using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, PetInfo> current = enumerator.Current;
                    bool flag = this.PetFragDic.ContainsKey(current.Value);
                    if (flag)
                    {
                        this.PetFragDic[current.Value] = 0;
                    }
                    else
                    {
                        this.PetFragDic.Add(current.Value, 0);
                    }
                }
            }

            // Slots are reset to the single empty slot 1 for a new hero.
            this.CurrentPetSlot.Clear();
            int i = 1;
            while (i <= 1)
            {
                this.CurrentPetSlot.Add(i, null);
                i++;
            }
        }

        public int GetRefineNum(int level, PetQualityType type)
        {
            // The indexer throws if the quality is missing from the power table. A level outside 1
            // to the max returns -1.
            int num = PetReFineMaxLevel[type];
            bool flag = level > num || level <= 0;
            int result;
            if (flag)
            {
                result = -1;
            }
            else
            {
                int num2 = 0;
                // The table is assumed to be sorted by CurLevel ascending, because the sum stops
                // at the first higher level. For example, costs 5, 10 and 20 for levels 1 to 3
                // give 15 at level 2.
                foreach (PetUpData current in MonoSingleton<LocalData>.Instance.PetAttriRefineList)
                {
                    bool flag2 = current.CurLevel <= level;
                    if (flag2)
                    {
                        num2 += current.NeedNum;
                    }
                    else
                    {
                        break;
                    }
                }

                result = num2;
            }

            return result;
        }

        public ObscuredInt GetRefineLevelNum(int level, PetQualityType type)
        {
            int num = PetReFineMaxLevel[type];
            ObscuredInt result;
            if (level > num || level <= 0)
            {
                result = -1;
            }
            else
            {
                result = MonoSingleton<LocalData>.Instance.PetAttriRefineList.Find(t => t.CurLevel == level).NeedNum;
            }

            return result;
        }

        public ObscuredInt GetStarUpNum(PetInfo pet, int level)
        {
            // Star costs are looked up per pet. The level must lie between 1 and the number of
            // rows for this pet.
            List<PetUpData> list = MonoSingleton<LocalData>.Instance.PetStarUpList.FindAll(t => t.Id == pet.PetID);
            int count = list.Count;
            ObscuredInt result;
            if (level > count || level <= 0)
            {
                result = -1;
            }
            else
            {
                // If no row has this CurLevel, Find returns null and reading NeedNum throws.
                result = list.Find(t => t.CurLevel == level).NeedNum;
            }

            return result;
        }

        public ObscuredInt GetLevelUpNum(int level)
        {
            int count = MonoSingleton<LocalData>.Instance.PetLevelUpList.Count;
            ObscuredInt result;
            if (level > count || level <= 0)
            {
                result = -1;
            }
            else
            {
                int num = 0;
                // This is the cumulative exp up to and including the given level, with the same
                // ascending-order rule as the refine table.
                foreach (PetUpData current in MonoSingleton<LocalData>.Instance.PetLevelUpList)
                {
                    bool flag = current.CurLevel <= level;
                    if (flag)
                    {
                        num += current.NeedNum;
                    }
                    else
                    {
                        break;
                    }
                }

                result = num;
            }

            return result;
        }

        public ObscuredInt GetRankUpNum(int rank, PetQualityType petType)
        {
            int num = PetRankMaxLevel[petType];
            ObscuredInt result;
            if (rank > num || rank <= 0)
            {
                result = -1;
            }
            else
            {
                // The first row's cost is returned for every valid rank. The rank only decides
                // between that cost and -1.
                result = MonoSingleton<LocalData>.Instance.PetRankUpList[0].NeedNum;
            }

            return result;
        }

        public ObscuredInt GetLevelNum(int level)
        {
            int count = MonoSingleton<LocalData>.Instance.PetLevelUpList.Count;
            ObscuredInt result;
            if (level > count || level <= 0)
            {
                result = -1;
            }
            else
            {
                result = MonoSingleton<LocalData>.Instance.PetLevelUpList.Find(t => t.CurLevel == level).NeedNum;
            }

            return result;
        }

        public ObscuredInt GetSkillUpNum(int level)
        {
            int count = MonoSingleton<LocalData>.Instance.PetSkillUpList.Count;
            ObscuredInt result;
            if (level > count || level <= 0)
            {
                result = -1;
            }
            else
            {
                result = MonoSingleton<LocalData>.Instance.PetSkillUpList.Find(t => t.CurLevel == level).NeedNum;
            }

            return result;
        }

        public ObscuredInt GetPetFragNum(int id)
        {
            return this.PetFragDic[this.AllPetList[id]];
        }

        public void AddPetFragNum(int id, int num, RewardSourceType itemsource = RewardSourceType.Other)
        {
            // Fragments are keyed by the PetInfo instance in AllPetList, not by id. An unknown id
            // throws.
            this.PetFragDic[this.AllPetList[id]] = (int)this.PetFragDic[this.AllPetList[id]] + num;
            Singleton<GameCountManager>.Instance.AddPet(id, num);
            Singleton<MessageManager>.Instance.CastEvent("Data", "AddPetFrag");
            this.SavePetFragData();
            IxviVexDataLog.LogItemProduce(id, this.AllPetList[id].PetName, num, (int)this.PetFragDic[this.AllPetList[id]], itemsource, 10);
        }

        public void UsePetFragNum(int id, int num)
        {
            Singleton<GameCountManager>.Instance.CheckPet(id);
            // The count is reduced by num with no check on the balance, so callers compare before
            // calling.
            this.PetFragDic[this.AllPetList[id]] = (int)this.PetFragDic[this.AllPetList[id]] - num;
            Singleton<MessageManager>.Instance.CastEvent("Data", "UsePetFrag");
            this.SavePetFragData();
            IxviVexDataLog.LogItemConsume(id, this.AllPetList[id].PetName, num, (int)this.PetFragDic[this.AllPetList[id]], IxviVexDataLog.ItemConsumeType.Default, 10);
        }

        public bool GeneratePet(PetInfo pet)
        {
            // Hatching needs the fragment count to reach NextStarUnlockNum. When it succeeds, no
            // fragments are deducted here.
            bool flag = (int)this.PetFragDic[pet] < (int)pet.NextStarUnlockNum;
            bool result;
            if (flag)
            {
                MessageHelper.ShowShortMessage(new String[]
                {
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_307")
                });
                result = false;
            }
            else
            {
                // The pet is listed as owned before Generate runs, and then marked Available.
                this.CurrentPetList.Add(pet);
                pet.Generate();
                pet.CurrentPetState = PetState.Available;
                Singleton<MessageManager>.Instance.CastEvent("Data", "GeneratePet");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_343", pet.LocalName);
                this.SavePetData();
                result = true;
            }

            return result;
        }

        public void BackPet(int PetSlotId)
        {
            this.CurrentPetSlot[PetSlotId].CurrentPetState = PetState.Available;
            this.CurrentPetSlot[PetSlotId] = null;
            Singleton<MessageManager>.Instance.CastEvent("Data", "BackPet");
            string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_344", PetSlotId.ToString());
            this.SavePetSlotData();
            this.SavePetData();
        }

        public void UpPet(PetInfo pet)
        {
            // Only Available pets can be sent out. Pets in any other state are ignored and no
            // message is shown.
            bool flag = pet.CurrentPetState != PetState.Available;
            if (!flag)
            {
                for (int i = 1; i <= this.CurrentPetSlot.Count; i++)
                {
                    bool flag2 = this.CurrentPetSlot[i] == null;
                    if (flag2)
                    {
                        this.CurrentPetSlot[i] = pet;
                        pet.CurrentPetState = PetState.Assist;
                        Singleton<MessageManager>.Instance.CastEvent("Data", "UpPet");
                        this.SavePetSlotData();
                        this.SavePetData();
                        return;
                    }
                }

                // With every slot taken, slot 1 is always the one replaced. Its previous pet is
                // set back to Available before the new pet takes the slot.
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
            MessageHelper.ShowShortMessage(new String[]
            {
                LocalizationHelper.FormatString("LOCAL_TEXT_CS_308")
            });
            this.SavePetSlotData();
            this.SavePetData();
        }

        public void WashAttriButes(List<int> theList, PetInfo pet)
        {
            // The cost is the number of slots times PetWashNum. For example, 3 slots with
            // PetWashNum 2 need 6 of item 23. If the player has too few, nothing is consumed and
            // no slot changes.
            bool flag = Singleton<ItemManager>.Instance.GetItemNumById(23) < theList.Count * (int)Singleton<PetDrawingManager>.Instance.PetWashNum;
            if (flag)
            {
                MessageHelper.ShowShortMessage(new String[]
                {
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_309")
                });
            }
            else
            {
                Singleton<ItemManager>.Instance.UseItem(Singleton<ItemManager>.Instance.GetItemInfoByID(23), theList.Count * (int)Singleton<PetDrawingManager>.Instance.PetWashNum);
                foreach (int current in theList)
                {
                    // The refund is computed from the old attribute before it is overwritten,
                    // because the new copy starts with its own refine count. The result is 60% of
                    // the refines, truncated: 7 refines give 4 (4.2), and 1 refine gives 0, so no
                    // item is added.
                    int num = (int)((float)pet.AssistAttriInfoSlot[current].RefineTimes * 0.6f);
                    pet.AssistAttriInfoSlot[current] = this.GetRandomAttribute(pet);
                    bool flag2 = num > 0;
                    if (flag2)
                    {
                        Singleton<ItemManager>.Instance.AddItemByID(24, num, RewardSourceType.Pet);
                    }

                    // The fresh attribute always starts at zero refines, whatever the template
                    // copy held.
                    pet.AssistAttriInfoSlot[current].RefineTimes = 0;
                }

                Singleton<MessageManager>.Instance.CastEvent("Data", null, theList, "WashPetAttribute");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_347", pet.LocalName);
                this.SavePetData();
            }
        }

        public void RefineAttributes(List<int> theList, PetInfo pet)
        {
            bool flag = Singleton<ItemManager>.Instance.GetItemNumById(24) < theList.Count;
            if (flag)
            {
                MessageHelper.ShowShortMessage(new String[]
                {
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_310")
                });
            }
            else
            {
                // Every chosen slot is checked before any item is spent. If any slot is already at
                // its refine cap, the whole request stops and nothing is consumed.
                for (int i = 0; i < theList.Count; i++)
                {
                    bool flag2 = (int)pet.AssistAttriInfoSlot[theList[i]].NextAttriRefineNum == -1;
                    if (flag2)
                    {
                        MessageHelper.ShowShortMessage(new String[]
                        {
                            LocalizationHelper.FormatString("LOCAL_TEXT_CS_311")
                        });
                        return;
                    }
                }

                // One item 24 is charged per listed slot, even when RefineUp later returns null
                // for that slot.
                Singleton<ItemManager>.Instance.UseItem(Singleton<ItemManager>.Instance.GetItemInfoByID(24), theList.Count);
                List<PetAttributeResult> list = new List<PetAttributeResult>();
                foreach (int current in theList)
                {
                    PetAttributeResult petAttributeResult = pet.AssistAttriInfoSlot[current].RefineUp();
                    // A null result is left out of the event list. Listeners therefore get only
                    // slots that produced a result, each tagged with its slot id.
                    bool flag3 = petAttributeResult != null;
                    if (flag3)
                    {
                        petAttributeResult.SlotID = current;
                        list.Add(petAttributeResult);
                    }
                }

                Singleton<MessageManager>.Instance.CastEvent("Data", null, list, "RefinePetAttribute");
                string text = string.Empty;
                for (int j = 0; j < theList.Count; j++)
                {
                    // This builds a list with a trailing comma, e.g. slots 1 and 3 give "1,3,".
                    text = text + theList[j] + ",";
                }

                string notice_msg = string.Format(LocalizationHelper.FormatString("LOCAL_TEXT_CS_348") + text, pet.LocalName);
                this.SavePetData();
            }
        }

        public PetAssistAttriInfo GetRandomAttribute(PetInfo pet)
        {
            List<RandomObject> list = new List<RandomObject>();
            for (int i = 0; i < this.AllAssistAttriInfo.Count; i++)
            {
                RandomObject randomObject = new RandomObject();
                randomObject.Id = this.AllAssistAttriInfo[i].AttriID;
                randomObject.Weight = this.AllAssistAttriInfo[i].Weight;
                list.Add(randomObject);
            }

            // This picks one attribute id at random, weighted by each template's Weight.
            int id = RandomHelper.GetRandomList<RandomObject>(list, 1)[0].Id;
            // A copy is taken so the shared template is never changed. It takes the quality of the
            // pet it belongs to.
            PetAssistAttriInfo copy = this.AllAssistAttriInfo.Find(t => t.AttriID == id).GetCopy();
            copy.thisParent = pet.ThisQuality;
            return copy;
        }

        public void PetSkillUp(PetInfo pet)
        {
            // Only the first skill in the list is upgraded. A cost of -1 means it is already at
            // its top star.
            bool flag = (int)pet.PetSkillList[0].UnLockNextStarNum == -1;
            if (flag)
            {
                MessageHelper.ShowShortMessage(new String[]
                {
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_312")
                });
            }
            else
            {
                int num = (int)pet.PetSkillList[0].UnLockNextStarNum;
                bool flag2 = Singleton<ItemManager>.Instance.GetItemNumById(25) >= num;
                if (flag2)
                {
                    Singleton<ItemManager>.Instance.UseItem(25, num);
                    // A copy is kept before the upgrade so the event carries both the old and the
                    // new skill.
                    PetSkillInfo copy = pet.PetSkillList[0].GetCopy();
                    pet.PetSkillList[0].SkillStarUP();
                    Singleton<MessageManager>.Instance.CastEvent("Data", copy, pet.PetSkillList[0], "PetSkillUp");
                    string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_349", pet.LocalName);
                    this.SavePetData();
                }
                else
                {
                    MessageHelper.ShowShortMessage(new String[]
                    {
                        LocalizationHelper.FormatString("LOCAL_TEXT_CS_313")
                    });
                }
            }
        }

        public void PetLevelUp(PetInfo pet, ItemInfo petFeed)
        {
            bool flag = (int)pet.NextLevelUpNum == -1;
            if (flag)
            {
                MessageHelper.ShowShortMessage(new String[]
                {
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_312")
                });
            }
            else
            {
                // One feed item is consumed, giving exactly its UsedValue as exp.
                Singleton<ItemManager>.Instance.UseItem(petFeed, 1);
                pet.AddExp((int)petFeed.UsedValue);
                Singleton<MessageManager>.Instance.CastEvent("Data", "PetLevelUp");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_350", pet.LocalName);
                this.SavePetData();
            }
        }

        public void PetRankUp(PetInfo pet)
        {
            bool flag = (int)pet.NextRankUpNum == -1;
            if (flag)
            {
                MessageHelper.ShowShortMessage(new String[]
                {
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_314")
                });
            }
            else
            {
                // No save or event happens here. Whatever RankUp does has to cover those itself.
                pet.RankUp();
            }
        }

        public void PetLevelUpOne(PetInfo pet)
        {
            bool flag = (int)pet.NextLevelUpNum == -1;
            if (flag)
            {
                MessageHelper.ShowShortMessage(new String[]
                {
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_221")
                });
            }
            else
            {
                // This is the exp still missing for the next level. Feed items 30 to 33 are tried
                // in that order until the gap is covered or all four have been used.
                int num = (int)pet.NextLevelUpNum - (int)pet.CurExp;
                int num2 = 0;
                while (num > 0 && num2 < 4)
                {
                    // UsePetFeed can overshoot and return zero or less. Once it does, the loop
                    // stops and later feed ids are not touched.
                    num = this.UsePetFeed(num, Singleton<ItemManager>.Instance.GetItemInfoByID(30 + num2), pet);
                    num2++;
                }

                // A positive remainder means every feed type ran out before the level was reached.
                // The exp already fed is kept.
                bool flag2 = num > 0;
                if (flag2)
                {
                    MessageHelper.ShowShortMessage(new String[]
                    {
                        LocalizationHelper.FormatString("LOCAL_TEXT_CS_315")
                    });
                }

                Singleton<MessageManager>.Instance.CastEvent("Data", "PetLevelUpOne");
                string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_350", pet.LocalName);
                this.SavePetData();
            }
        }

        public int UsePetFeed(int targetNum, ItemInfo petFeed, PetInfo pet)
        {
            // Whole items are used one at a time, so the target can be passed. With a gap of 250
            // and a feed worth 100, three are used and -50 is returned.
            while (targetNum > 0 && Singleton<ItemManager>.Instance.GetItemNumById(petFeed.ID) > 0)
            {
                targetNum -= (int)petFeed.UsedValue;
                Singleton<ItemManager>.Instance.UseItem(petFeed, 1);
                pet.AddExp((int)petFeed.UsedValue);
            }

            return targetNum;
        }

        public void RefreshPetInfo()
        {
            // This saves both pets and slots, then has power and the hero's pets recomputed.
            Singleton<PetManager>.Instance.SavePetData();
            Singleton<PetManager>.Instance.SavePetSlotData();
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Pet");
            IxdeZo.Utils.Singleton<RoleManager>.Instance.MyHero().UpdatePets();
        }

        public void RefreshPetSlot()
        {
            int num = 1;
            num += (int)Singleton<UpgradeManager>.Instance.UpgradeLevel;
            // The slot count is one plus UpgradeLevel, capped at 3. For example, level 0 gives 1
            // slot and level 5 gives 3.
            num = ((num > 3) ? 3 : num);
            // Slots are only ever added, never removed, and existing occupants are kept.
            for (int i = 1; i <= num; i++)
            {
                this.UnLockSlot(i);
            }
        }

        public void UnLockSlot(int id)
        {
            bool flag = this.CurrentPetSlot.ContainsKey(id);
            if (!flag)
            {
                this.CurrentPetSlot.Add(id, null);
            }
        }

        public void OpenEggWhenGuider()
        {
            // Nothing happens when there are no eggs. With eggs but the pet module still locked,
            // the unlock stage is shown instead.
            bool flag = Singleton<PetDrawingManager>.Instance.CurrentPetEggList == null || Singleton<PetDrawingManager>.Instance.CurrentPetEggList.Count == 0;
            if (!flag)
            {
                bool flag2 = Singleton<GuiderManager>.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon);
                if (flag2)
                {
                    List<CommonRewardData> outData = Singleton<PetDrawingManager>.Instance.UsePetEgg();
                    RewardHelper.ShowPetChest(outData, "PetEgg");
                }
                else
                {
                    string notice_msg = LocalizationHelper.FormatString("LOCAL_TEXT_CS_351", Singleton<GuiderManager>.Instance.AllModuleUnlockData[ModuleEnum.PetCommon].UnlockStage.ToString());
                    MessageHelper.ShowShortMessage(new String[]
                    {
                        notice_msg
                    });
                }
            }
        }

        public void RebornPet()
        {
            // The slots are rebuilt empty from the upgrade level, so every pet is taken out of its
            // slot.
            this.CurrentPetSlot.Clear();
            this.RefreshPetSlot();
            using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, PetInfo> current = enumerator.Current;
                    // A pet in the default state gets only its level and exp zeroed. Every other
                    // pet is fully reborn and made Available.
                    bool flag = current.Value.CurrentPetState != default(PetState);
                    if (flag)
                    {
                        current.Value.RebornPet();
                        current.Value.CurrentPetState = PetState.Available;
                    }
                    else
                    {
                        current.Value.CurrentLevel = 0;
                        current.Value.CurExp = 0;
                    }
                }
            }

            this.SavePetData();
            this.SavePetSlotData();
        }

        public void SavePetFragData()
        {
            List<PetFragSaveData> list = new List<PetFragSaveData>();
            using (Dictionary<PetInfo, ObscuredInt>.Enumerator enumerator = this.PetFragDic.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<PetInfo, ObscuredInt> current = enumerator.Current;
                    PetFragSaveData petFragSaveData = new PetFragSaveData();
                    petFragSaveData.PetId = current.Key.PetID;
                    petFragSaveData.Value = (int)current.Value;
                    list.Add(petFragSaveData);
                }
            }

            // Fragments are saved locally first and then sent to the server, each entry as the pet
            // id and its plain count.
            LocalSaveDataManager.Instance.SaveHeroData("_PetFragSaveData", list);
            Singleton<ServerDataManager>.Instance.SaveServerPetFragData(list);
        }

        [SingletonData("LoadData")]
        public void LoadPetFragData()
        {
            List<PetFragSaveData> list = LocalSaveDataManager.Instance.LoadHeroDataList<PetFragSaveData>("_PetFragSaveData");
            bool flag = list != null;
            if (flag)
            {
                foreach (PetFragSaveData current in list)
                {
                    // Saved entries whose PetId is not in AllPetList throw.
                    PetInfo key = this.AllPetList[current.PetId];
                    this.PetFragDic[key] = current.Value;
                }
            }
        }

        public void LoadPetFragDataFromServer(JsonData data)
        {
            JsonData jsonData = data["petData"];
            List<PetFragSaveData> list = JsonHelper.JsonToClasses<PetFragSaveData>(jsonData["PetFragData"].ToString());
            bool flag = list != null;
            if (flag)
            {
                foreach (PetFragSaveData current in list)
                {
                    PetInfo key = this.AllPetList[current.PetId];
                    this.PetFragDic[key] = current.Value;
                }
            }
        }

        /// <summary>
        /// This saves locally only and hands the list back, without sending it to the server.
        /// </summary>
        public void SavePetData(out List<PetSaveData> outSaveList)
        {
            List<PetSaveData> list = new List<PetSaveData>();
            using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, PetInfo> current = enumerator.Current;
                    list.Add(current.Value.GetSaveData());
                }
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetSaveData", list);
            outSaveList = list;
        }

        public void SavePetData()
        {
            List<PetSaveData> list = new List<PetSaveData>();
            using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, PetInfo> current = enumerator.Current;
                    list.Add(current.Value.GetSaveData());
                }
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetSaveData", list);
            Singleton<ServerDataManager>.Instance.SaveServerPetData(list);
        }

        [SingletonData("LoadData")]
        public void LoadPetSaveData()
        {
            this.CurrentPetList.Clear();
            List<PetSaveData> list = LocalSaveDataManager.Instance.LoadHeroDataList<PetSaveData>("_PetSaveData");
            bool flag = list != null;
            if (flag)
            {
                list.ForEach(delegate (PetSaveData t)
                {
                    // Saved state is merged into the existing PetInfo objects, so pets absent from
                    // the save keep their defaults.
                    this.AllPetList[t.PetId].ResolveData(t);
                });
                using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<int, PetInfo> current = enumerator.Current;
                        current.Value.FixPetLevel();
                        // A star of 1 or more counts as owned and puts the pet in CurrentPetList.
                        bool flag2 = (int)current.Value.CurrentStar >= 1;
                        if (flag2)
                        {
                            this.CurrentPetList.Add(current.Value);
                        }
                    }
                }
            }
        }

        public void LoadPetDataFromServer(JsonData data)
        {
            this.CurrentPetList.Clear();
            JsonData jsonData = data["petData"];
            List<PetSaveData> list = JsonHelper.JsonToClasses<PetSaveData>(jsonData["PetData"].ToString());
            bool flag = list != null;
            if (flag)
            {
                list.ForEach(delegate (PetSaveData t)
                {
                    this.AllPetList[t.PetId].ResolveData(t);
                });
                using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<int, PetInfo> current = enumerator.Current;
                        current.Value.FixPetLevel();
                        bool flag2 = (int)current.Value.CurrentStar >= 1;
                        if (flag2)
                        {
                            this.CurrentPetList.Add(current.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This saves locally only, with the same slot-order rules as SavePetSlotData.
        /// </summary>
        public void SavePetSlotData(out List<PetSaveData> outSaveData)
        {
            List<PetSaveData> list = new List<PetSaveData>();
            int num = 0;
            while (num < this.CurrentPetSlot.Count)
            {
                // Slot keys are read as 1..Count, so the dictionary must hold exactly those
                // contiguous keys. Empty slots are skipped, which means saved positions close up:
                // a pet in slot 3 with slot 2 empty is saved second.
                bool flag = this.CurrentPetSlot[num + 1] != null;
                if (flag)
                {
                    PetSaveData saveData = this.CurrentPetSlot[num + 1].GetSaveData();
                    list.Add(saveData);
                }

                num++;
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetSlotSaveData", list);
            outSaveData = list;
        }

        public void SavePetSlotData()
        {
            List<PetSaveData> list = new List<PetSaveData>();
            int num = 0;
            while (num < this.CurrentPetSlot.Count)
            {
                bool flag = this.CurrentPetSlot[num + 1] != null;
                if (flag)
                {
                    PetSaveData saveData = this.CurrentPetSlot[num + 1].GetSaveData();
                    list.Add(saveData);
                }

                num++;
            }

            LocalSaveDataManager.Instance.SaveHeroData("_PetSlotSaveData", list);
            Singleton<ServerDataManager>.Instance.SaveServerPetSlotData(list);
        }

        [SingletonData("LoadData")]
        public void LoadPetSlotSaveData()
        {
            List<PetSaveData> list = LocalSaveDataManager.Instance.LoadHeroDataList<PetSaveData>("_PetSlotSaveData");
            using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, PetInfo> current = enumerator.Current;
                    // Every pet marked Assist is reset first, so a pet missing from the slot save
                    // does not stay marked as assisting.
                    bool flag = current.Value.CurrentPetState == PetState.Assist;
                    if (flag)
                    {
                        current.Value.CurrentPetState = PetState.Available;
                    }
                }
            }

            bool flag2 = list == null || list.Count == 0;
            if (!flag2)
            {
                // Saved order maps onto slot keys from 1 upward. The indexer adds keys that
                // RefreshPetSlot has not created yet.
                for (int i = 1; i <= list.Count; i++)
                {
                    // A saved PetId that is not in AllPetList throws here.
                    PetInfo petInfo = this.AllPetList[list[i - 1].PetId];
                    petInfo.CurrentPetState = PetState.Assist;
                    this.CurrentPetSlot[i] = petInfo;
                }
            }
        }

        public void LoadPetSlotDataFromServer(JsonData data)
        {
            JsonData jsonData = data["petData"];
            List<PetSaveData> list = JsonHelper.JsonToClasses<PetSaveData>(jsonData["PetSlotData"].ToString());
            // An empty or missing server slot list leaves the current slots and pet states as they
            // are. Unlike the local load, no reset happens.
            bool flag = list != null && list.Count != 0;
            if (flag)
            {
                using (Dictionary<int, PetInfo>.Enumerator enumerator = this.AllPetList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<int, PetInfo> current = enumerator.Current;
                        bool flag2 = current.Value.CurrentPetState == PetState.Assist;
                        if (flag2)
                        {
                            current.Value.CurrentPetState = PetState.Available;
                        }
                    }
                }

                for (int i = 1; i <= list.Count; i++)
                {
                    PetInfo petInfo = this.AllPetList[list[i - 1].PetId];
                    petInfo.CurrentPetState = PetState.Assist;
                    this.CurrentPetSlot[i] = petInfo;
                }
            }
        }
    }
}

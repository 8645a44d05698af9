using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A totem: pets put in its slots strengthen one combat attribute of the hero.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class TotemInfo
    {
        public int Id { get; private set; }
        public string NameTag { get; private set; }
        public int Level { get; private set; }
        public SLAttri AttriType { get; private set; }
        /// <summary>
        /// The pet in each slot (null when empty), by slot id from 0.
        /// </summary>
        public Dictionary<int, PetInfo> InsidePetList = new Dictionary<int, PetInfo>();

        public string LocalName { get { return LocalizationHelper.FormatString(NameTag); } }

        public TotemInfo(TotemData data)
        {
            Id = data.Id;
            NameTag = data.NameTag;
            Level = 1;
            AttriType = (SLAttri)Enum.Parse(typeof(SLAttri), data.AttriType);
            for (int i = 0; i < data.SlotNum; i++)
            {
                InsidePetList.Add(i, null);
            }
        }

        /// <summary>
        /// The share of a pet's power this totem turns into its attribute at its level.
        /// </summary>
        public float Ratio
        {
            get
            {
                TotemAttriGrowth growth = LocalData.Instance.TotemAttriGrowthList.Find(t => t.TotemId == Id && t.Level == Level);
                return growth == null ? 0f : growth.Ratio;
            }
        }

        /// <summary>
        /// What a pet in this totem adds to the totem's attribute: its life for HP, otherwise its
        /// attack, times the totem's ratio.
        /// </summary>
        public float GetPetBonus(PetInfo pet)
        {
            if (pet == null)
            {
                return 0f;
            }
            float source = AttriType == SLAttri.HP ? (float)pet.FinalHp : (float)pet.FinalAttack;
            return source * Ratio;
        }

        /// <summary>
        /// Puts a pet in a slot (null empties it) and saves.
        /// </summary>
        public void ChangePet(int slotId, PetInfo pet)
        {
            if (!InsidePetList.ContainsKey(slotId))
            {
                return;
            }
            InsidePetList[slotId] = pet;
            Singleton<TotemManager>.Instance.RefreshInsidePetIdList();
            Singleton<TotemManager>.Instance.SaveTotemData();
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "RefreshAll");
        }

        /// <summary>
        /// The attribute the slotted pets give the hero now.
        /// </summary>
        public SLAttribute GetCurBonusAttri()
        {
            SLAttribute attri = SLAttribute.Empty();
            float total = 0;
            foreach (PetInfo pet in InsidePetList.Values)
            {
                total += GetPetBonus(pet);
            }
            attri.SetAttriValue(AttriType, total);
            return attri;
        }

        public TotemSaveData GetSaveData()
        {
            TotemSaveData data = new TotemSaveData { Id = Id, Level = Level };
            List<int> slots = new List<int>(InsidePetList.Keys);
            slots.Sort();
            foreach (int slot in slots)
            {
                data.PetIdList.Add(InsidePetList[slot] == null ? 0 : InsidePetList[slot].PetID);
            }
            return data;
        }

        public void SetSaveData(TotemSaveData data)
        {
            Level = Math.Max(1, data.Level);
            List<int> slots = new List<int>(InsidePetList.Keys);
            slots.Sort();
            for (int i = 0; i < slots.Count; i++)
            {
                int petId = data.PetIdList != null && i < data.PetIdList.Count ? data.PetIdList[i] : 0;
                InsidePetList[slots[i]] = petId == 0 ? null : User.Me.CurHero.MyPetInfoList.Find(p => p.PetID == petId);
            }
        }

        public void Reset()
        {
            Level = 1;
            List<int> slots = new List<int>(InsidePetList.Keys);
            foreach (int slot in slots)
            {
                InsidePetList[slot] = null;
            }
        }
    }
}

/*
 * Builds one totem per TotemData row, tracks which pets sit in any totem, and writes and reads the
 * totems' levels and slotted pets. Saving goes to both the local hero save and the server; loading
 * comes from either and is applied by matching totem ids. InsidePetIdList is derived from the
 * slots and is rebuilt after every slot change or load. Loading resolves pets by id from the
 * hero's pet list, so that list must already be filled.
 */
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's totems (one per TotemData row) and which pets sit in them.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class TotemManager : Singleton<TotemManager>
    {
        const string SaveKey = "_TotemSaveData";

        public List<TotemInfo> MyTotemList = new List<TotemInfo>();
        /// <summary>
        /// The ids of the pets in any totem.
        /// </summary>
        public List<int> InsidePetIdList = new List<int>();

        [SingletonData("Init", new string[] { "IxdeZo.Data.PetManager.InitLocalData" })]
        public override void InitLocalData()
        {
            MyTotemList.Clear();
            // Every totem starts at level 1 with empty slots; saved state is applied later by
            // SetSaveData.
            LocalData.Instance.TotemDataList.ForEach(delegate (TotemData data) { MyTotemList.Add(new TotemInfo(data)); });
        }

        public void RefreshInsidePetIdList()
        {
            // A pet sitting in several slots is listed once.
            InsidePetIdList.Clear();
            foreach (TotemInfo totem in MyTotemList)
            {
                foreach (PetInfo pet in totem.InsidePetList.Values)
                {
                    if (pet != null && !InsidePetIdList.Contains(pet.PetID))
                    {
                        InsidePetIdList.Add(pet.PetID);
                    }
                }
            }
        }

        /// <summary>
        /// What the pet would add to the totem's attribute in that slot (whole points).
        /// </summary>
        public int GetPetTotemBonus(PetInfo pet, int slotId)
        {
            foreach (TotemInfo totem in MyTotemList)
            {
                // Slot ids start at 0 in every totem, so the same slotId exists in many totems;
                // the match here is on the same pet object.
                if (totem.InsidePetList.ContainsKey(slotId) && totem.InsidePetList[slotId] == pet)
                {
                    // The cast truncates, e.g. a bonus of 123.9 gives 123.
                    return (int)totem.GetPetBonus(pet);
                }
            }
            // A pet not yet slotted: its bonus in the first totem with that slot.
            TotemInfo target = MyTotemList.Find(t => t.InsidePetList.ContainsKey(slotId));
            return target == null ? 0 : (int)target.GetPetBonus(pet);
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            MyTotemList.ForEach(delegate (TotemInfo totem) { totem.Reset(); });
            InsidePetIdList.Clear();
        }

        public void SaveTotemData()
        {
            // With no hero the save is skipped.
            if (User.Me.CurHero == null)
            {
                return;
            }
            List<TotemSaveData> list = new List<TotemSaveData>();
            MyTotemList.ForEach(delegate (TotemInfo totem) { list.Add(totem.GetSaveData()); });
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, list);
            Singleton<ServerDataManager>.Instance.SaveTotemData(list);
        }

        void SetSaveData(List<TotemSaveData> list)
        {
            if (list == null)
            {
                return;
            }
            foreach (TotemSaveData data in list)
            {
                // Saved entries with an unknown id are ignored, and totems without an entry keep
                // their current state.
                TotemInfo totem = MyTotemList.Find(t => t.Id == data.Id);
                if (totem != null)
                {
                    totem.SetSaveData(data);
                }
            }
            // Slots were set directly rather than through ChangePet, so the id list is rebuilt
            // here.
            RefreshInsidePetIdList();
        }

        [SingletonData("LoadData", new string[] { "IxdeZo.Data.PetManager.LoadPetSaveData" })]
        public void LoadTotemData()
        {
            SetSaveData(LocalSaveDataManager.Instance.LoadHeroDataList<TotemSaveData>(SaveKey));
        }

        public void LoadTotemDataFromServer(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "totemData", "TotemData");
            // A null result leaves the current totem state unchanged.
            if (json != null)
            {
                SetSaveData(JsonHelper.JsonToClasses<TotemSaveData>(json));
            }
        }
    }
}

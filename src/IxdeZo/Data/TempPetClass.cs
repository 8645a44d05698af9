/*
 * Builds an IPetData from two comma-separated strings of integers: assist attribute IDs and their
 * levels, matched by position. For each ID, the constructor finds the entry in
 * PetManager.AllAssistAttriInfo, takes GetCopy, sets the level and adds the result to MySkillList.
 * The other properties return fixed values or are plain settable ones.
 */
using System;
using System.Collections.Generic;
using IxdeZo.DataInterface;
namespace IxdeZo.Data
{
    public class TempPetClass : IPetData
    {
        public TempPetClass(string petAttri, string attriLevel)
        {
            List<ISkillData> skillList = new List<ISkillData>();
            List<int> attriList = new List<int>();
            List<int> attriLevelList = new List<int>();

            // Every part must parse as an int. For example, "3,5" with levels "2,4" gives
            // attribute 3 at level 2 and attribute 5 at level 4.
            string[] attriData = petAttri.Split(',');
            foreach (var item in attriData)
            {
                attriList.Add(int.Parse(item));
            }

            string[] attrilevelData = attriLevel.Split(',');
            foreach (var item in attrilevelData)
            {
                attriLevelList.Add(int.Parse(item));
            }

            // The loop runs over the attribute IDs, so the level list needs at least that many
            // entries, and extra levels are ignored. Each ID must exist in AllAssistAttriInfo,
            // because Find's result is used without a null check.
            for (int i = 0; i < attriList.Count; i++)
            {
                var copyInfo = Singleton<PetManager>.Instance.AllAssistAttriInfo.Find(t => t.AttriID == attriList[i]).GetCopy();
                copyInfo.SetAttriLevel(attriLevelList[i]);
                skillList.Add(copyInfo);
            }

            MySkillList = skillList;
        }

        public int PetID
        {
            get;
            private set;
        }

        public string PetName
        {
            get;
            private set;
        }

        public float MoveSpeed
        {
            get
            {
                return 1;
            }
        }

        public string PetModelName
        {
            get
            {
                // For example, PetID 12 gives "Pet_12".
                return "Pet_" + PetID;
            }
        }

        public int MaterialID
        {
            get
            {
                return 2;
            }
        }

        public float SkillInterval
        {
            get
            {
                return 1;
            }
        }

        public float ScaleValue
        {
            get
            {
                return 1;
            }
        }

        public List<ISkillData> MySkillList { get; set; }

        public float Height { get; set; }

        public float ColliderRadius { get; set; }
    }
}

// A full opponent (arena, guild war, invasion) built from the hero data the server keeps for that player.
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    public class PvpHeroInfo : PvpSimpleInfo
    {
        /// <summary>
        /// Once a reply carries "heroTotalAttri", hasTotalAttri stays true for this object, and
        /// UpdateFinalAttribute uses these server totals instead of BaseFLAttribute.
        /// </summary>
        private FLAttribute totalAttri;
        private bool hasTotalAttri;

        public PvpHeroInfo(HeroInfo hero)
            : base(hero)
        {
        }

        /// <summary>
        /// Reads the opponent's summary fields and the parts the server stores from that player's
        /// own saves ("heroTotalAttri", "heroSkillData", "heroGeniusData", "heroFashionData",
        /// "petSlot"); the parts a reply leaves out keep their defaults.
        /// </summary>
        public void RefreshPVPData(JsonData data)
        {
            // HeroUUID and Name are read without a Has check, so every reply must carry them;
            // every other key below is optional.
            HeroUUID = data["HeroUUID"].ToString();
            UserHeroName = data["Name"].ToString();
            if (Has(data, "CurLevel"))
            {
                // Each value is parsed from its text form, so a JSON number and a numeric string
                // both work, but a fractional or non-numeric value throws.
                CurLevel = int.Parse(data["CurLevel"].ToString());
            }
            if (Has(data, "Power"))
            {
                TotalPower = int.Parse(data["Power"].ToString());
            }
            if (Has(data, "UpgradeLevel"))
            {
                TotalLevel = int.Parse(data["UpgradeLevel"].ToString());
            }
            if (Has(data, "CurMaxStage"))
            {
                curMaxStage = int.Parse(data["CurMaxStage"].ToString());
            }
            if (Has(data, "PvpRank"))
            {
                CurrentPvpRank = int.Parse(data["PvpRank"].ToString());
            }
            if (Has(data, "CardType"))
            {
                CardType = int.Parse(data["CardType"].ToString());
            }
            if (Has(data, "Privilege"))
            {
                Privilege = int.Parse(data["Privilege"].ToString());
            }
            if (Has(data, "heroTotalAttri"))
            {
                JsonData attri = data["heroTotalAttri"];
                // The struct starts from default, and all six keys are read with no checks, so a
                // "heroTotalAttri" object that lacks one of them throws.
                totalAttri = default(FLAttribute);
                totalAttri.Strength = float.Parse(attri["Strength"].ToString());
                totalAttri.Agility = float.Parse(attri["Agility"].ToString());
                totalAttri.Intelligence = float.Parse(attri["Intelligence"].ToString());
                totalAttri.Stamina = float.Parse(attri["Stamina"].ToString());
                totalAttri.Spirit = float.Parse(attri["Spirit"].ToString());
                totalAttri.Luck = float.Parse(attri["Luck"].ToString());
                hasTotalAttri = true;
            }
            if (Has(data, "heroSkillData"))
            {
                JsonData skill = data["heroSkillData"];
                // The skill, genius and fashion parts are nested JSON, read as text and parsed
                // again by JsonHelper.JsonToClasses into save-data lists.
                LoadSkillData(JsonHelper.JsonToClasses<SkillSaveData>(skill["SkillData"].ToString()),
                    JsonHelper.JsonToClasses<SkillSlotSaveData>(skill["SkillSlotData"].ToString()));
            }
            if (Has(data, "heroGeniusData"))
            {
                JsonData genius = data["heroGeniusData"];
                LoadGeniusData(JsonHelper.JsonToClasses<GeniusSaveData>(genius["GeniusData"].ToString()),
                    JsonHelper.JsonToClasses<GeniusSlotSaveData>(genius["GeniusSlotData"].ToString()), null, null);
            }
            if (Has(data, "heroFashionData"))
            {
                JsonData fashion = data["heroFashionData"];
                LoadFashionData(JsonHelper.JsonToClasses<FashionSaveData>(fashion["BagFashionData"].ToString()),
                    JsonHelper.JsonToClasses<FashionSaveData>(fashion["WearFashionData"].ToString()));
            }
            if (Has(data, "petSlot"))
            {
                List<PetSaveData> pets = JsonHelper.JsonToClasses<PetSaveData>(data["petSlot"]["PetSlotData"].ToString());
                // Pets go into slots 1 to 3, the keys the petSlot dictionary is created with. For
                // example, five saved pets fill slots 1, 2 and 3 and the other two are skipped. A
                // null list counts as empty. Slots this reply does not reach keep the pet they
                // held before.
                int slot = 1;
                foreach (PetSaveData saveData in pets ?? new List<PetSaveData>())
                {
                    if (slot > 3)
                    {
                        break;
                    }
                    // The pet comes from the catalogue entry for its PetId, and ResolveData
                    // applies the saved state to the copy GetCopy returns, not to the entry in
                    // AllPetList.
                    PetInfo pet = Singleton<PetManager>.Instance.AllPetList[saveData.PetId].GetCopy();
                    pet.ResolveData(saveData);
                    petSlot[slot] = pet;
                    slot++;
                }
            }
            // Runs after every part is loaded, so the final attributes include the pets placed
            // above.
            UpdateFinalAttribute();
        }

        public override void UpdateFinalAttribute()
        {
            // The base version is always run first. When server totals exist, its result is
            // replaced: the totals become the FL attributes, are converted for the hero's class,
            // and then every slotted pet's attributes are added.
            base.UpdateFinalAttribute();
            if (hasTotalAttri)
            {
                finalFLAttribute = totalAttri;
                finalAttribute = totalAttri.GetSLAttri(HeroType);
                foreach (PetInfo pet in MyPetInfoList)
                {
                    finalAttribute += pet.GetAttribute();
                }
            }
        }

        private static bool Has(JsonData data, string key)
        {
            // A JsonData that is not an object, such as an array, gives false here instead of
            // being searched for the key.
            return data.GetJsonType() == JsonType.Object && ((IDictionary)data).Contains(key);
        }
    }
}

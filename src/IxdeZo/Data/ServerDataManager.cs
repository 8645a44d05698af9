/*
 * Packages pieces of the current hero's state into LitJson objects, sends each to ServerManager
 * under a fixed message name, and routes server payloads back into the game's managers. Each Save
 * or Send method builds a fresh JsonData, fills named fields from its arguments or from
 * User.Me.CurHero, and calls ServerManager.Instance.Send; most also stamp the hero's UUID.
 * Inbound, HandleOnUserSelectHero passes the payload's recoveryData part to a long, fixed sequence
 * of managers. The refresh and create-hero handlers pass it only to the activity managers.
 * ValidateLocalData compares local save-key counts with UniData's stored count, and
 * SendServerDataRequest and HandleOnCrossDay send request messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using FensaVel.Helper;

using IxdeZo.Lua;
using IxdeZo.UI;
using FensaVel;


namespace IxdeZo.Data
{
    /// <summary>
    /// XLua may patch these methods from Lua in stateless mode and Lua may call into the class.
    /// Singleton&lt;ServerDataManager&gt; provides the shared instance. The class declares no
    /// fields, so each call reads live state from User.Me and other singletons, and no call depends
    /// on an earlier one in this class.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class ServerDataManager : Singleton<ServerDataManager>
    {
        //total key num
        public int TotalKeyNum
        {
            get
            {
                // Read fresh on every access, with no caching. ValidateLocalData compares it with
                // the number of matching keys found in LocalSaveDataManager.
                return UniData.Instance.LocalKeyNum;
            }
        }

        /// <summary>
        /// Save the hero's common data: Gold, Exp ...
        /// </summary>
        public void SaveHeroCommonData(HeroCommonSaveData commonData)
        {
            // Most fields are copied from commonData as given, but CurrentPower and HeroUUID come
            // from User.Me.CurHero at call time. The current hero must therefore be set, and its
            // power should already reflect the state being saved.
            JsonData json = new JsonData();
            json["BagCapacity"] = commonData.BagCapacity;
            json["CurMaxStage"] = commonData.CurMaxStage;
            json["CurLevel"] = commonData.CurLevel;
            json["CurExp"] = commonData.CurExp;
            json["Gold"] = commonData.Gold;
            json["MeltValue"] = commonData.MeltValue;
            json["CurrentHonour"] = commonData.CurrentHonour;
            json["TotalHonour"] = commonData.TotalHonour;
            json["FriendCoin"] = commonData.FriendCoin;
            json["Diamond"] = commonData.Diamond;
            // TotalPower is cast to int before storing, so the JSON always holds a whole number
            // for power.
            json["CurrentPower"] = (int)User.Me.CurHero.TotalPower;
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The chest list goes through DBHelper as a single string field rather than as a JSON
            // array, so the server gets whatever text form that helper produces.
            json["StageChestData"] = DBHelper.GetStringFromIntList(commonData.StageChestGetData);
            
            // Two-argument Send with only the message name. A few methods below pass a third
            // argument that repeats the message name.
            ServerManager.Instance.Send("heroCommonData", json);
        }

        /// <summary>
        /// Save the hero's equipment data
        /// </summary>
        public void SaveHeroEquipData(List<EquipSaveData>epBagSaveDataList,List<EquipSaveData>epWearSaveDataList, List<EquipSaveData>forgeEquipDataList,string forgeCostData)
        {
            // Each of the three lists is serialized separately by JsonHelper into its own field.
            // forgeCostData is already a string and is passed through unchanged.
            JsonData json = new JsonData();
            json["BagEquipData"] = JsonHelper.Serialize(epBagSaveDataList);
            json["WearEquipData"] = JsonHelper.Serialize(epWearSaveDataList);
            json["ForgeEquipData"] = JsonHelper.Serialize(forgeEquipDataList);
            json["ForgeCostData"] = forgeCostData;
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;

            ServerManager.Instance.Send("heroEquipData", json);
        }

        /// <summary>
        /// Save the hero's fashion data
        /// </summary>
        public void SaveHeroFashionData(List<FashionSaveData> bagFashionSaveDataList, List<FashionSaveData> faWearSaveDataList)
        {
            // Bag and worn fashion lists are stored under separate keys, each serialized
            // independently, and tagged with the hero UUID.
            JsonData json = new JsonData();
            json["BagFashionData"] = JsonHelper.Serialize(bagFashionSaveDataList);
            json["WearFashionData"] = JsonHelper.Serialize(faWearSaveDataList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;


            ServerManager.Instance.Send("heroFashionData", json);
        }

        /// <summary>
        /// Save the hero's Genius Data
        /// </summary>
        public void SaveHeroGeniusData(List<GeniusSaveData> geSaveDataList, List<GeniusSlotSaveData> gsDataList,List<GeniusFragSaveData> gfDataList,List<ChestGenuisInfo> cgDataList)
        {

            // The four genius collections (entries, slots, fragments and chest info) are
            // serialized one by one into separate fields of a single message.
            JsonData json = new JsonData();
            json["GeniusData"] = JsonHelper.Serialize(geSaveDataList);
            json["GeniusSlotData"] = JsonHelper.Serialize(gsDataList);
            json["GeniusFragData"] = JsonHelper.Serialize(gfDataList);
            json["GeniusChestData"] = JsonHelper.Serialize(cgDataList);

            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("heroGeniusData", json);
        }

        /// <summary>
        /// Save the hero's skill data
        /// </summary>
        public void SaveHeroSkillData(List<SkillSaveData> skillSaveDataList, List<SkillSlotSaveData> ssDataList)
        {
            // Skills and skill slots are serialized into two fields and sent together, so the
            // server receives both in one update.
            JsonData json = new JsonData();
            json["SkillData"] = JsonHelper.Serialize(skillSaveDataList);
            json["SkillSlotData"] = JsonHelper.Serialize(ssDataList);

            json["HeroUUID"] = User.Me.CurHero.HeroUUID;

            ServerManager.Instance.Send("heroSkillData", json);

        }

        /// <summary>
        /// Save the hero's refine data
        /// </summary>
        public void SaveHeroRefineData()
        {
            JsonData json = new JsonData();
            // Forcing array type means the payload is a JSON array even when PosRefineData is
            // empty, so an empty set is sent as [] instead of an untyped value.
            json.SetJsonType(JsonType.Array);
            // One array element per entry in the hero's PosRefineData values. Element order
            // follows the dictionary's enumeration order.
            foreach (var retData in User.Me.CurHero.PosRefineData.Values)
            {
                var jData = new JsonData();

                // The equip position is sent as its ToString text rather than as a number.
                jData["Position"] = retData.EquipPosition.ToString();
                jData["CurrentLevel"] = retData.CurLevel;
                jData["CurrentRank"] = retData.CurRank;
                // A top-level array has no place for a shared field, so each element carries its
                // own copy of the hero UUID.
                jData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                json.Add(jData);
            }
            ServerManager.Instance.Send("heroRefineData", json);

        }

        /// <summary>
        /// Save the hero's item data
        /// </summary>
        public void SaveHeroItemData(string itemSaveData)
        {
            // The item data arrives already formatted as a string and is stored as is.
            JsonData json = new JsonData();
            json["ItemData"] = itemSaveData;
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;

            ServerManager.Instance.Send("heroItemData", json);
        }

        /// <summary>
        /// Save the hero's attribute data
        /// </summary>
        public void SaveHeroAttriData(FLAttribute flAttri)
        {
            JsonData json = new JsonData();
            // Each attribute is narrowed to float and then widens back to double for LitJson's
            // implicit conversion. If a field holds the double 0.1, the JSON gets
            // 0.10000000149011612.
            json["Strength"] = (float)flAttri.Strength;
            json["Spirit"] = (float)flAttri.Spirit;
            json["Intelligence"] = (float)flAttri.Intelligence;
            json["Agility"] = (float)flAttri.Agility;
            json["Stamina"] = (float)flAttri.Stamina;
            json["Luck"] = (float)flAttri.Luck;
            // The unspent attribute count comes from the current hero, not from the flAttri
            // argument, and is cast to int.
            json["LeftAttri"] = (int)User.Me.CurHero.LeftAttribute;
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;

            ServerManager.Instance.Send("heroAttriData", json);
        }

        /// <summary>
        /// Save the hero's artifact data
        /// </summary>
        public void SaveHeroArtifactData(List<ArtifactSaveData> atSaveData)
        {
            JsonData json = new JsonData();
            // Array type is set up front so an empty atSaveData list still sends an empty JSON
            // array.
            json.SetJsonType(JsonType.Array);
            foreach (var atData in atSaveData)
            {
                var jData = new JsonData();
                // One element per artifact, holding its id and level.
                jData["ArtifactId"] = atData.Id;
                jData["ArtifactLevel"] = atData.Level;
                // Four activation flags follow, one per attribute slot, copied directly from the
                // save data.
                jData["IsActivateAttri1"] = atData.IsActivateAttri1;
                jData["IsActivateAttri2"] = atData.IsActivateAttri2;
                jData["IsActivateAttri3"] = atData.IsActivateAttri3;
                jData["IsActivateAttri4"] = atData.IsActivateAttri4;
                
                // The four doubling flags match the activation flags slot by slot.
                jData["IsDoubleAttri1"]=atData.IsDoubleAttri1;
                jData["IsDoubleAttri2"]=atData.IsDoubleAttri2;
                jData["IsDoubleAttri3"]=atData.IsDoubleAttri3;
                jData["IsDoubleAttri4"]=atData.IsDoubleAttri4;
                // The UUID is repeated inside every element because the payload is an array.
                jData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                json.Add(jData);
            }
            ServerManager.Instance.Send("heroArtifactData", json);
        }

        /// <summary>
        /// Save the hero's dungeon data
        /// </summary>
        public void SaveHeroDungeonData(List<DungeonSaveData> saveDataList)
        {
            JsonData json = new JsonData();
            // This is also an array payload, so an empty list sends []. Each element pairs a
            // dungeon id with its passed stage id and the hero UUID.
            json.SetJsonType(JsonType.Array);
            foreach (var retData in saveDataList)
            {
                var jData = new JsonData();

                jData["DungeonId"] = retData.DungeonId;
                jData["PassStageId"] = retData.PassStageId;
                jData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                json.Add(jData);
            }
            ServerManager.Instance.Send("heroDungeonData", json);
        }

        /// <summary>
        /// Save the store data
        /// </summary>
        public void SaveCommonStoreData(List<NormalStoreItemSaveData> nsList)
        {
            // The whole store item list is serialized into one field.
            JsonData json = new JsonData();
            json["StoreItemData"] = JsonHelper.Serialize(nsList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;

            ServerManager.Instance.Send("commonStoreData", json);
        }

        /// <summary>
        /// Save dress store data
        /// </summary>
        public void SaveDressStoreData(List<NormalStoreItemSaveData> dList,string theTime)
        {
            JsonData json = new JsonData();
            json["DressStoreData"] = JsonHelper.Serialize(dList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The refresh time is sent exactly as the caller formatted it. No parsing or
            // validation happens here.
            json["LastRefreshTime"] = theTime;
            ServerManager.Instance.Send("dressStoreData", json);
        }

        /// <summary>
        /// Save Genius Store Data
        /// </summary>
        public void SaveGeniusStoreData(GeniusStoreSaveData sData)
        {
            JsonData json = new JsonData();
            // A single GeniusStoreSaveData object is serialized, not a list.
            json["GeniusStoreData"] = JsonHelper.Serialize(sData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("geniusStoreData", json);
        }

        /// <summary>
        /// Save guild store Data
        /// </summary>
        public void SaveGuildStoreData(List<GuildStoreSaveData> gList)
        {
            JsonData json = new JsonData();
            // The guild, world and battle store methods take the same GuildStoreSaveData list type
            // but write to different keys and message names.
            json["GuildStoreData"] = JsonHelper.Serialize(gList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("guildStoreData", json);
        }
        /// <summary>
        /// Save World Store Data
        /// </summary>
        public void SaveWorldStoreData(List<GuildStoreSaveData> gList)
        {
            JsonData json = new JsonData();
            // World store entries reuse the guild store element type under the WorldStoreData key.
            json["WorldStoreData"] = JsonHelper.Serialize(gList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("worldStoreData", json);
        }

       
        //Save guild battle Data
        public void SaveBattleStoreData(List<GuildStoreSaveData> gList)
        {
            JsonData json = new JsonData();
            // Battle store entries use the GuildStoreSaveData type as well, under the
            // BattleStoreData key.
            json["BattleStoreData"] = JsonHelper.Serialize(gList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("battleStoreData", json);
        }

        /// <summary>
        /// Save task info
        /// </summary>
        public void SaveTaskData(List<AchievementTaskSaveData> aSaveList, List<DailyTaskSaveData> dSaveList, List<ChestTaskSaveData> cSaveList)
        {
            JsonData json = new JsonData();
            // Achievement, daily and chest task lists are serialized into three separate fields.
            json["Achievement"] = JsonHelper.Serialize(aSaveList);
            json["Daily"] = JsonHelper.Serialize(dSaveList);
            json["Chest"] = JsonHelper.Serialize(cSaveList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;

            ServerManager.Instance.Send("taskData", json);
        }

        /// <summary>
        /// Save guild common data
        /// </summary>
        public void SaveGuildTaskData(GuildTaskCommonSaveData commonData)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The guild task common object is serialized whole, after the UUID is set.
            json["GuildCommonData"] = JsonHelper.Serialize(commonData);
            ServerManager.Instance.Send("guildTaskCommonData", json);
        }

        /// <summary>
        /// Save guild task list
        /// </summary>
        public void SaveGuildTaskList(List<GuildTaskSaveData> cList, List<GuildTaskSaveData> fList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Current and finished guild task lists travel together so the server gets both in one
            // update.
            json["CurrentData"] = JsonHelper.Serialize(cList);
            json["FinishData"] = JsonHelper.Serialize(fList);
            ServerManager.Instance.Send("guildTaskListData", json);
        }

        /// <summary>
        /// Save the statistics data at server
        /// </summary>
        public void SaveServerGameStatistics(GameStatisticsSaveData ssData)
        {
            JsonData json = new JsonData();
            // The statistics object is serialized whole into a single field.
            json["GameStatisticData"] = JsonHelper.Serialize(ssData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("gameStatisticData", json);
        }

        /// <summary>
        /// Save the daily reset data
        /// </summary>
        public void SaveDailyResetData(DailyCommonSaveData dcData)
        {
            JsonData json = new JsonData();
            // The daily reset object is serialized whole.
            json["DailyResetData"] = JsonHelper.Serialize(dcData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("dailyResetData", json);
        }

        /// <summary>
        /// Save the sign up data
        /// </summary>
        public void SaveSignUpData(SignUpManagerSaveData ssData)
        {
            JsonData json = new JsonData();
            // The sign-up manager's save object is serialized whole.
            json["SignUpSaveData"] = JsonHelper.Serialize(ssData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("signUpSaveData", json);
        }

        /// <summary>
        /// Upgrade Save Data
        /// </summary>
        public void SaveUpgradeData(UpgradeSaveData upData)
        {
            JsonData json = new JsonData();
            // The upgrade save object is serialized whole.
            json["UpgradeData"] = JsonHelper.Serialize(upData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("upgradeData", json);
        }

        /// <summary>
        /// Team Secret Save Data
        /// </summary>
        public void SaveTeamSecretData(SecretStageSaveData ssdata,List<SecretSaveData> theList)
        {
            JsonData json = new JsonData();
            // Sends one stage's secret data alongside the full secret list, under two separate
            // keys.
            json["TeamSecretData"] = JsonHelper.Serialize(ssdata);
            json["AllTeamSecretData"] = JsonHelper.Serialize(theList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("teamSecretData", json);
        }

        /// <summary>
        /// Privilege Save Data
        /// </summary>
        public void SavePrivilegeData(List<PrivilegeRewardSaveData> pData)
        {
            JsonData json = new JsonData();
            // The privilege reward list is serialized into one field.
            json["PrivilegeRewardData"] = JsonHelper.Serialize(pData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("privilegeRewardData", json);
        }

        /// <summary>
        /// Magic Card Save Data
        /// </summary>
        public void SaveMagicCardData(List<MagicCardSaveData> cData)
        {
            JsonData json = new JsonData();
            // The magic card list is serialized into one field.
            json["MagicCardData"] = JsonHelper.Serialize(cData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("magicCardData", json);
        }

        /// <summary>
        /// Guider Save Data
        /// </summary>
        public void SaveGuiderData(List<FensaVel.Guider.GuiderSaveData> gSaveData)
        {
            JsonData json = new JsonData();

            // The guider save list comes from the FensaVel.Guider namespace and is serialized into
            // one field.
            json["GuiderData"] = JsonHelper.Serialize(gSaveData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("guiderData", json);
        }

        /// <summary>
        /// Save Hero Total Attri
        /// </summary>
        public void SaveHeroTotalAttri()
        {
            // Takes no argument. The values come from the current hero's FinalFLAttribute, and no
            // unspent-attribute count is sent, unlike SaveHeroAttriData.
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The same float narrowing as in SaveHeroAttriData applies to each final attribute.
            json["Strength"] = (float)User.Me.CurHero.FinalFLAttribute.Strength;
            json["Agility"] = (float)User.Me.CurHero.FinalFLAttribute.Agility;
            json["Intelligence"] = (float)User.Me.CurHero.FinalFLAttribute.Intelligence;
            json["Stamina"] = (float)User.Me.CurHero.FinalFLAttribute.Stamina;
            json["Spirit"] = (float)User.Me.CurHero.FinalFLAttribute.Spirit;
            json["Luck"] = (float)User.Me.CurHero.FinalFLAttribute.Luck;
            ServerManager.Instance.Send("heroTotalAttri", json);
        }

        /// <summary>
        /// Save offline reward data
        /// </summary>
        public void SaveOfflineRewardData(OffLineRewardSaveData lineData)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The offline reward object is serialized whole.
            json["OfflineRewardData"] = JsonHelper.Serialize(lineData);
            ServerManager.Instance.Send("offlineRewardData", json);
        }

        /// <summary>
        /// Save Stage Chest Data
        /// </summary>
        public void SaveStageChestData(List<EDStageChestInfoSaveData> chestData)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The stage chest list is serialized under its own key and message, separate from the
            // StageChestData string in SaveHeroCommonData.
            json["EDStageChestData"] = JsonHelper.Serialize(chestData);
            ServerManager.Instance.Send("edStageChestData", json);
        }

        /// <summary>
        /// Happy Seven Day Activity
        /// </summary>
        public void SaveHappySevenDayData(HappySevenDaySaveData hsData, List<HappySevenSaveData> listData)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The common seven-day object and the per-entry list are serialized into two fields of
            // one message.
            json["CommonHappyData"] = JsonHelper.Serialize(hsData);
            json["HappySevenData"] = JsonHelper.Serialize(listData);
            ServerManager.Instance.Send("happySeven", json);
        }

        /// <summary>
        /// Save Pet Slot
        /// </summary>
        public void SaveServerPetSlotData(List<PetSaveData> theList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Slot data and pet data (next method) take the same PetSaveData list type. Only the
            // key and message name tell them apart.
            json["PetSlotData"] = JsonHelper.Serialize(theList);
            ServerManager.Instance.Send("petSlot", json);
        }

        /// <summary>
        /// Save Pet Data
        /// </summary>
        public void SaveServerPetData(List<PetSaveData> theList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The pet list is serialized under PetData and sent as petData.
            json["PetData"] = JsonHelper.Serialize(theList);
            ServerManager.Instance.Send("petData", json);
        }

        /// <summary>
        /// Save Pet frag
        /// </summary>
        public void SaveServerPetFragData(List<PetFragSaveData> theList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The pet fragment list is serialized into one field.
            json["PetFragData"] = JsonHelper.Serialize(theList);
            ServerManager.Instance.Send("petFrag", json);
        }

        /// <summary>
        /// Save pet drawing data
        /// </summary>
        public void SavePetDrawingData(List<PetDrawingSaveData> theList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The pet drawing list is serialized into one field.
            json["PetDrawingData"] = JsonHelper.Serialize(theList);
            ServerManager.Instance.Send("petDrawing", json);
        }

        /// <summary>
        /// Save Pet egg
        /// </summary>
        public void SavePetEggData(List<PetEggSaveData> theList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The egg list is serialized under PetEggData.
            json["PetEggData"] = JsonHelper.Serialize(theList);
            ServerManager.Instance.Send("petEgg", json);
        }

        /// <summary>
        /// Save Gift data
        /// </summary>
        public void SavePetGiftData(List<PetEggSaveData> theList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Takes the same PetEggSaveData list type as SavePetEggData but writes it under
            // PetGiftData and the petGift message.
            json["PetGiftData"] = JsonHelper.Serialize(theList);
            ServerManager.Instance.Send("petGift", json);
        }

        /// <summary>
        /// Save Seven Day Diamond Data
        /// </summary>
        public void SaveSevenDayDiamondData(List<SevenDayActivitySaveData> diamondList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The seven-day diamond list is sent under the PurchaseSevenDaily key and a message of
            // the same name.
            json["PurchaseSevenDaily"] = JsonHelper.Serialize(diamondList);
            ServerManager.Instance.Send("purchaseSevenDaily", json);
        }

        /// <summary>
        /// Save GuildData
        /// </summary>
        public void SaveGuildData(GuildCommonSaveData sd)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Only MyGuildGold is sent from sd, converted with ToString, so a value of 1500 goes
            // out as the string "1500".
            json["guildGold"] = sd.MyGuildGold.ToString();
            ServerManager.Instance.Send("saveGuildCommonData", json);
        }


        /// <summary>
        /// Save GuildBossData
        /// </summary>
        public void SaveGuildBossRewardData(GuildBossRewardSaveData sd)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The rank record is sent as its ToString text. The two prize record lists below are
            // serialized with JsonHelper.
            json["guildRankRewardRecord"] =sd.GuildRankPrizeRecord.ToString();
            json["totalDamageRewardRecord"] = JsonHelper.Serialize(sd.BossTotalDamagePrizeRecordList);
            json["killRewardRecord"] = JsonHelper.Serialize(sd.BossKillPrizeRecordList);
            ServerManager.Instance.Send("saveGuildBossRewardData", json);
        }

        /// <summary>
        /// Save WorldBossData
        /// </summary>
        public void SaveWorldBossData(WorldBossModuleSaveData sd)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The medal count is sent as text under the myCourageEssence key, alongside the kill
            // prize record list.
            json["myCourageEssence"] = sd.MyCourageMedalNumber.ToString();
            json["killRewardRecord"] = JsonHelper.Serialize(sd.BossKillPrizeRecordList);
            ServerManager.Instance.Send("saveWorldBossData", json);
        }

        //Save GuildBattleData
        public void SaveGuildBattleData(GuildBattleSaveData sd)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The soul coin count is sent as text. The score prize records are serialized
            // alongside it.
            json["mySoulCoinNumber"] = sd.MySoulCoinNumber.ToString();
            json["scoreRewardRecord"] = JsonHelper.Serialize(sd.ScorePrizeRecordList);
            ServerManager.Instance.Send("saveWorldBossData", json);
        }

        /// <summary>
        /// Save blackListData
        /// </summary>
        public void SaveBlackListData(BlackListSaveData sd)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The whole blacklist save object is serialized into one field.
            json["blackList"] = JsonHelper.Serialize(sd);
            ServerManager.Instance.Send("saveBlackListData", json);
        }


        /// <summary>
        /// Save JewelData
        /// </summary>
        public void SaveAllJewelData(List<EquipJewelSaveData> theList, Dictionary<int, int> theDic)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Equipped jewels come as a list and bag jewels as an int-to-int dictionary. Each is
            // serialized separately.
            json["EquipedJewelData"] = JsonHelper.Serialize(theList);
            json["BagJewelData"] = JsonHelper.Serialize(theDic);
            ServerManager.Instance.Send("saveAllJewelData", json);
        }

        /// <summary>
        ///Save LevelData
        /// </summary>
        public void SaveJewelLevelData(Dictionary<int, bool> commonDic, Dictionary<int, bool> superDic)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Two int-to-bool dictionaries, common and super, are serialized and sent under the
            // jewelTaskData message.
            json["CommonJewelDic"] = JsonHelper.Serialize(commonDic);
            json["SuperJewelDic"] = JsonHelper.Serialize(superDic);
            ServerManager.Instance.Send("jewelTaskData", json);
        }


        /// <summary>
        /// Save pet activity data
        /// </summary>
        public void SavePetActivityData(PetActivitySaveData Pdata)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The pet activity object is serialized whole.
            json["PetActivityData"] = JsonHelper.Serialize(Pdata);
            ServerManager.Instance.Send("petActivityData", json);
        }

        /// <summary>
        /// Send drawing result
        /// </summary>
        public void SendDrawingResult(string drawingKey, List<CommonRewardData> RewardList)
        {
            JsonData json = new JsonData();
            // reward gathers one entry per reward, built by each CommonRewardData.GetJson, in list
            // order.
            JsonData reward = new JsonData();
            foreach (var rewardData in RewardList)
            {
                reward.Add(rewardData.GetJson());
            }
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            json["DrawingKey"] = drawingKey;
            // ToJson turns the collected rewards into text, so Result holds a JSON string rather
            // than a nested array. Two rewards become one string containing both objects.
            json["Result"] = reward.ToJson();
            Debug.LogError(reward.ToJson());
            ServerManager.Instance.Send("recordDrawing", json);

        }

        /// <summary>
        /// Send Pet Activity result
        /// </summary>
        public void SendPetActivityResult(string drawingKey, List<CommonRewardData> RewardList,int beforeScore,int afterScore,int beforeDiamond,int afterDiamond,bool isFree)
        {
            JsonData json = new JsonData();
            // Rewards are collected the same way as in SendDrawingResult and sent as text in
            // Result.
            JsonData reward = new JsonData();
            foreach (var rewardData in RewardList)
            {
                reward.Add(rewardData.GetJson());
            }
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            json["DrawingKey"] = drawingKey;
            json["Result"] = reward.ToJson();
            // Before and after values for score and diamonds, plus the free flag, are copied from
            // the arguments unchanged, so the caller decides what each snapshot means.
            json["BeforeScore"] = beforeScore;
            json["AfterScore"] = afterScore;
            json["BeforeDiamond"] = beforeDiamond;
            json["AfterDiamond"] = afterDiamond;
            json["IsFree"] = isFree;
            // Uses the three-argument Send, with the message name repeated as the third argument.
            ServerManager.Instance.Send("recordPetActivity", json, "recordPetActivity");

        }

        /// <summary>
        /// Save gameCountData
        /// </summary>
        public void SaveGameCountData(Dictionary<int, int> getDic, Dictionary<int, int> useDic, Dictionary<int, int> geniusGetDic, Dictionary<int, int> geniusUseDic, Dictionary<int, int> petGetDic, Dictionary<int, int> jewelGetDic, Dictionary<int, int> jewelUseDic, GameCountSaveData Pdata)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Seven int-to-int dictionaries plus one GameCountSaveData object are each serialized
            // into their own field. The genius fields are written use first, then get, which does
            // not affect the keys.
            json["ItemGetList"] = JsonHelper.Serialize(getDic);
            json["ItemUseList"] = JsonHelper.Serialize(useDic);
            json["GeniusUseList"] = JsonHelper.Serialize(geniusUseDic);
            json["GeniusGetList"] = JsonHelper.Serialize(geniusGetDic);
            json["PetGetList"] = JsonHelper.Serialize(petGetDic);
            json["JewelGetList"] = JsonHelper.Serialize(jewelGetDic);
            json["JewelUseList"] = JsonHelper.Serialize(jewelUseDic);
            json["GameCountData"] = JsonHelper.Serialize(Pdata);
            ServerManager.Instance.Send("saveGameCountData", json);
        }

        /// <summary>
        /// Save the totem data
        /// </summary>
        public void SaveTotemData(List<TotemSaveData> totemSaveDataList)
        {
            JsonData json = new JsonData();
            // The totem list is serialized into one field.
            json["TotemData"] = JsonHelper.Serialize(totemSaveDataList);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;

            ServerManager.Instance.Send("totemData", json);
        }

        /// <summary>
        /// Save Adventure data
        /// </summary>
        public void SaveAdventureData(AdventureSaveData advSaveData)
        {
            JsonData json = new JsonData();
            // The adventure save object is serialized whole.
            json["AdventureData"] = JsonHelper.Serialize(advSaveData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;

            ServerManager.Instance.Send("adventureData", json);
        }

        /// <summary>
        /// Save the game setting data
        /// </summary>
        public void SaveGameSettingData(GameSettingSaveData saveData)
        {
            JsonData json = new JsonData();
            // The game setting object is serialized whole.
            json["GameSettingData"] = JsonHelper.Serialize(saveData);
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("gameSettingData", json);
        }

        /// <summary>
        /// Send Store Result
        /// </summary>
        public void SendStoreResult(string purchaseKey, UsedItemType itemType,string itemName,int count, List<CommonRewardData> RewardList)
        {
            JsonData json = new JsonData();
            // Rewards are collected and turned into a text Result as in SendDrawingResult.
            JsonData reward = new JsonData();
            foreach (var rewardData in RewardList)
            {
                reward.Add(rewardData.GetJson());
            }
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            json["PurchaseKey"] = purchaseKey;
            json["ItemName"] = itemName;
            // The item type enum is sent as its name via ToString. The count is sent as the given
            // int.
            json["ItemType"] = itemType.ToString();
            json["count"] = count;
            json["Result"] = reward.ToJson();
            ServerManager.Instance.Send("recordStore", json);
        }

        /// <summary>
        /// Save Fb Friends Reward
        /// </summary>
        public void SaveFbFriendsReward(FbFriendsSaveData fb,List<FBInviteSaveData> invitedList)
        {
            JsonData json = new JsonData();
            json["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The friends object and the invite reward list are serialized into two fields.
            json["InvitedFriend"] = JsonHelper.Serialize(fb);
            json["InvitedRewardInfo"] = JsonHelper.Serialize(invitedList);
            // This is a three-argument Send with the message name repeated. The JSON is then
            // logged after the send call.
            ServerManager.Instance.Send("fbFriendsData", json, "fbFriendsData");
            Debug.LogError("Send FB Data: " + json.ToJson());
        }

        /// <summary>
        /// Validate the local key num
        /// </summary>
        public bool ValidateLocalData(string baseKey)
        {
            // Counts keys in LocalSaveDataManager's DataKeyList that begin with baseKey, then
            // compares that count with TotalKeyNum.
            int num = 0;

            foreach (string dataKey in LocalSaveDataManager.Instance.DataKeyList)
            {
                if (dataKey.StartsWith(baseKey))
                    num++;
            }
            
            Debug.Log("totalkeynum = " + num);
            Debug.Log("localkeynum = " + TotalKeyNum);

            bool needsNewData = PlayerPrefsX.GetBool(baseKey + "_needServerData");
            // Local data counts as valid when the two counts differ by at most 5 in either
            // direction and the needServerData flag for baseKey is not set. For TotalKeyNum 40, 37
            // matches passes, while 34 matches (off by 6) fails. A set flag fails regardless of
            // the counts.
            return (Mathf.Abs(TotalKeyNum - num) <= 5) && !needsNewData;
        }

        /// <summary>
        /// Request the server's data
        /// </summary>
        public void SendServerDataRequest()
        {
            JsonData json = new JsonData();

            // This request uses the key myUUID rather than HeroUUID.
            json["myUUID"] = User.Me.CurHero.HeroUUID;
            // Sent with the three-argument form of Send, under the recoveryData message name.
            ServerManager.Instance.Send("recoveryData", json, "recoveryData");
        }

        /// <summary>
        /// Receives the whole message, not its recoveryData part. Each of the three user handlers
        /// below calls it first, so the activity and turn plate managers get the full payload
        /// before any per-user data.
        /// </summary>
        public void HandleServerGameData(JsonData data)
        {
            Singleton<EDActivityManager>.Instance.HandleServerActivityData(data);
            Singleton<TurnPlateManager>.Instance.HandleTurnPlateData(data);
        }

        /// <summary>
        /// Handle the on user select hero message
        /// </summary>
        public void HandleOnUserSelectHero(JsonData data)
        {
            //处理服务器公用数据
            HandleServerGameData(data);

            // LitJson's string indexer throws when the key is absent or the value is not an
            // object, so every later load needs a message that carries recoveryData.
            var dataInfo = data["recoveryData"];

            //Hero
            User.Me.CurHero.LoadServerData(dataInfo);

            //Daily
            Singleton<DailyDataManager>.Instance.LoadServerData(dataInfo);

            //Store
            Singleton<StoreManager>.Instance.LoadStoreServerData(dataInfo);
            // Two store managers load from the same recoveryData object one after the other.
            Singleton<GeniusStoreManager>.Instance.LoadServerStoreData(dataInfo);

            //Task
            Singleton<EDTaskManager>.Instance.LoadServerSaveData(dataInfo);

            //Sign up
            Singleton<SignUpManager>.Instance.LoadServerSignUpManagerData(dataInfo);

            // Statistics load between sign-up and guider data.
            Singleton<GameStatisticsData>.Instance.LoadServerSaveData(dataInfo);

            //Guider
            FensaVel.Guider.GuiderManager.Instance.LoadGuiderServerData(dataInfo);

            //Upgrade
            UpgradeManager.Instance.LoadFromServer(dataInfo);

            //Team SecretStage
            Singleton<SecretStageManager>.Instance.LoadFromServer(dataInfo);

            //Privilege
            Singleton<PrivilegeManager>.Instance.LoadFromServer(dataInfo);

            //Magic Card
            MagicCardManager.Instance.LoadFromServer(dataInfo);

            //Dress Store
            Singleton<DressStoreManager>.Instance.LoadDressStoreDataFromServer(dataInfo);

            //OfflineReward
            Singleton<OffLineRewardManager>.Instance.LoadFromServer(dataInfo);

            //Happy Seven Day
            Singleton<HappySevenDayManager>.Instance.LoadFromServer(dataInfo);

            // HappySevenDayManager reads the same data twice, once for its common state and once
            // for seven-day data.
            Singleton<HappySevenDayManager>.Instance.LoadSevenDayData(dataInfo);

            //EDStage Chest
            Singleton<EDStageChestManager>.Instance.LoadStageChestDataFromServer(dataInfo);

            //Pet
            Singleton<PetManager>.Instance.LoadPetDataFromServer(dataInfo);

            // PetManager loads pets, then fragments, then slots. PetDrawingManager then loads
            // drawings, eggs and gifts.
            Singleton<PetManager>.Instance.LoadPetFragDataFromServer(dataInfo);

            Singleton<PetManager>.Instance.LoadPetSlotDataFromServer(dataInfo);

            Singleton<PetDrawingManager>.Instance.LoadPetDrawingDataFromServer(dataInfo);

            Singleton<PetDrawingManager>.Instance.LoadPetEggDataFromServer(dataInfo);
            Singleton<PetDrawingManager>.Instance.LoadPetGiftDataFromServer(dataInfo);

            //store
            Singleton<GuildStoreManager>.Instance.LoadFromServer(dataInfo);
            //guild
            Singleton<GuildTaskManager>.Instance.LoadServer(dataInfo);
            // GuildTaskManager loads its common state and then its lists. GuildDataManager then
            // loads common and boss reward data.
            Singleton<GuildTaskManager>.Instance.LoadListFromServer(dataInfo);
            Singleton<GuildDataManager>.Instance.LoadGuildCommonDataFromServer(dataInfo);
            Singleton<GuildDataManager>.Instance.LoadGuildBossRewardDataFromServer(dataInfo);

            //blackList
            Singleton<ChatRoomDataManager>.Instance.LoadBlackListFromServer(dataInfo);

            //jewel
            Singleton<JewelManager>.Instance.LoadEquipFromServer(dataInfo);

            //Totem
            Singleton<TotemManager>.Instance.LoadTotemDataFromServer(dataInfo);

            //Adventure
            Singleton<AdventureManager>.Instance.LoadAdventureDataFromServer(dataInfo);
            
            //GameCount
            Singleton<GameCountManager>.Instance.LoadFromServer(dataInfo);

            //Setting
            Singleton<GameSetting>.Instance.LoadFromServer(dataInfo);

            //WorldBoss
            Singleton<WorldBossManager>.Instance.LoadWorldBossModuleCommonDataFromServer(dataInfo);

            //WorldStore
            Singleton<WorldStoreManager>.Instance.LoadFromServer(dataInfo);
            //GuildBattleStore
            Singleton<GuildBattleStoreManager>.Instance.LoadFromServer(dataInfo);
            //FB friends
            Singleton<FbFriendsManager>.Instance.LoadFromServer(dataInfo);

            //Lua data
            LuaDataManager.Instance.LoadLuaDataFromServer(dataInfo.ToJson());

            //EDActivity
            Singleton<EDActivityManager>.Instance.HandleUserOtherRewardsData(dataInfo);
            // Here other-rewards data is handled before user data for EDActivityManager. The
            // refresh and create-hero handlers call these two in the opposite order.
            Singleton<EDActivityManager>.Instance.HandleUserData(dataInfo);

            //TurnPlate
            Singleton<TurnPlateManager>.Instance.HandleUserOtherRewardsData(dataInfo);

            //PetActivity
            Singleton<PetActivityManager>.Instance.HandleUserOtherRewardsData(dataInfo);

            //weekly activity
            Singleton<WeeklyActivityManager>.Instance.HandleUserData(dataInfo);
        }

        /// <summary>
        /// Handle the on user refresh data message
        /// </summary>
        public void HandleOnUserRefreshData(JsonData data)
        {
            //处理服务器公用数据
            HandleServerGameData(data);

            // Unlike the select-hero path, only the activity, turn plate, pet activity and weekly
            // managers reload. Hero and module data stay as they are.
            var dataInfo = data["recoveryData"];

            //EDActivity
            Singleton<EDActivityManager>.Instance.HandleUserData(dataInfo);
            // Other-rewards data follows user data here.
            Singleton<EDActivityManager>.Instance.HandleUserOtherRewardsData(dataInfo);

            //TurnPlate
            Singleton<TurnPlateManager>.Instance.HandleUserOtherRewardsData(dataInfo);

            //PetActivity
            Singleton<PetActivityManager>.Instance.HandleUserOtherRewardsData(dataInfo);

            //weekly activity
            Singleton<WeeklyActivityManager>.Instance.HandleUserData(dataInfo);
        }

        /// <summary>
        /// on user create hero
        /// </summary>
        /// <param name="data"></param>
        public void HandleOnUserCreateHero(JsonData data)
        {
            //处理服务器公用数据
            HandleServerGameData(data);
            // Same required recoveryData key as in HandleOnUserSelectHero. A message without it
            // throws before any manager runs.
            var dataInfo = data["recoveryData"];

            //EDActivity
            Singleton<EDActivityManager>.Instance.HandleUserData(dataInfo);
            // Follows the same order as the refresh handler: user data first, then other rewards.
            Singleton<EDActivityManager>.Instance.HandleUserOtherRewardsData(dataInfo);

            //TurnPlate
            Singleton<TurnPlateManager>.Instance.HandleUserOtherRewardsData(dataInfo);

            //PetActivity
            Singleton<PetActivityManager>.Instance.HandleUserOtherRewardsData(dataInfo);

            //weekly activity
            Singleton<WeeklyActivityManager>.Instance.HandleUserData(dataInfo);
        }

        /// <summary>
        /// Handle the cross day message
        /// </summary>
        public void HandleOnCrossDay(JsonData data)
        {
            JsonData json = new JsonData();

            // Builds a refresh request from local state.
            json["myUUID"] = User.Me.CurHero.HeroUUID;

            // The local version code is sent with the request.
            json["versionCode"] = GameManager.LocalVersionCode;

            // The pass stamp from ServerManager is sent with the request.
            json["stamp"] = ServerManager.Instance.PassStamp;

            // Three-argument Send with the message name repeated, the same as the recovery
            // request.
            ServerManager.Instance.Send("refresh", json, "refresh");
        }
    }
}

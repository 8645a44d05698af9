/*
 * Holds one auto-sell flag per EquipColor value, all set to false at construction and for a new
 * hero. Save writes the names of the colours set to true both locally and to the server. Loading
 * first resets every flag to false, then sets true each saved name that parses back to a colour.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's game settings: which equipment colours are sold as soon as they drop.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class GameSetting : Singleton<GameSetting>
    {
        const string SaveKey = "_GameSettingData";

        /// <summary>
        /// Per colour: true when a dropped piece of that colour is sold at once.
        /// </summary>
        public Dictionary<EquipColor, bool> EquipAutoSellData = new Dictionary<EquipColor, bool>();

        public GameSetting()
        {
            ResetAutoSell();
        }

        void ResetAutoSell()
        {
            EquipAutoSellData.Clear();
            // Every enum value gets an entry, so reading any colour through the indexer always
            // finds a key.
            foreach (EquipColor color in Enum.GetValues(typeof(EquipColor)))
            {
                EquipAutoSellData.Add(color, false);
            }
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            ResetAutoSell();
        }

        public void Save()
        {
            if (User.Me.CurHero == null)
            {
                return;
            }
            GameSettingSaveData data = new GameSettingSaveData();
            foreach (KeyValuePair<EquipColor, bool> pair in EquipAutoSellData)
            {
                if (pair.Value)
                {
                    // Only colours set to true are stored, and a colour left out means false.
                    data.AutoSellColors.Add(pair.Key.ToString());
                }
            }
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, data);
            Singleton<ServerDataManager>.Instance.SaveGameSettingData(data);
        }

        void SetSaveData(GameSettingSaveData data)
        {
            // Resetting first makes any colour absent from the save false. Null data or a null
            // list leaves every colour false.
            ResetAutoSell();
            if (data == null || data.AutoSellColors == null)
            {
                return;
            }
            foreach (string name in data.AutoSellColors)
            {
                EquipColor color;
                // A name that no longer parses to an EquipColor is skipped, and that colour stays
                // false.
                if (Enum.TryParse(name, out color))
                {
                    EquipAutoSellData[color] = true;
                }
            }
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            GameSettingSaveData data = LocalSaveDataManager.Instance.LoadHeroData<GameSettingSaveData>(SaveKey);
            // With no local save, the current flags are kept.
            if (data != null)
            {
                SetSaveData(data);
            }
        }

        public void LoadFromServer(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "gameSettingData", "GameSettingData");
            // Without server JSON, the current flags are kept.
            if (json != null)
            {
                SetSaveData(JsonHelper.Deserialize<GameSettingSaveData>(json));
            }
        }
    }
}

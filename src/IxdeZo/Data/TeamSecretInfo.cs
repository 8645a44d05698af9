using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// A team secret area: layers of monster waves, each ending with a boss; the layer reached
    /// today and whether it was ever cleared.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class TeamSecretInfo
    {
        SecretStageData data;
        List<int> monsterIds = new List<int>();
        List<int> bossIds = new List<int>();

        public int ID { get; private set; }
        public int OpenLevel { get; private set; }
        public int TotalLayer { get; private set; }
        /// <summary>
        /// The layers cleared today (0 = not entered).
        /// </summary>
        public int CurrentLayer;
        /// <summary>
        /// True once every layer was cleared on some day.
        /// </summary>
        public bool HasAllPass;

        public TeamSecretInfo(SecretStageData secretData)
        {
            data = secretData;
            ID = secretData.ID;
            OpenLevel = secretData.OpenLevel;
            TotalLayer = secretData.TotalLayer;
            monsterIds = ParseIds(secretData.MonsterIds);
            bossIds = ParseIds(secretData.BossIds);
        }

        static List<int> ParseIds(string text)
        {
            List<int> ids = new List<int>();
            if (!string.IsNullOrEmpty(text))
            {
                foreach (string part in text.Split(','))
                {
                    ids.Add(int.Parse(part));
                }
            }
            return ids;
        }

        public string LocalTitle { get { return LocalizationHelper.FormatString(data.TitleTag); } }

        /// <summary>
        /// True when today's layers are all cleared.
        /// </summary>
        public bool IsFinished { get { return CurrentLayer >= TotalLayer; } }

        /// <summary>
        /// The waves before each layer's boss.
        /// </summary>
        public int WaveNum { get { return data.WaveNum; } }

        /// <summary>
        /// The boss of the layer being fought.
        /// </summary>
        public ObscuredInt CurrentBossID
        {
            get
            {
                if (bossIds.Count == 0)
                {
                    return 0;
                }
                return bossIds[System.Math.Min(CurrentLayer, bossIds.Count - 1)];
            }
        }

        /// <summary>
        /// The level of the layer being fought.
        /// </summary>
        public ObscuredInt CurrentBossLevel { get { return data.BaseLevel + data.LevelPerLayer * CurrentLayer; } }

        /// <summary>
        /// The kind of a monster of the waves (chosen at random).
        /// </summary>
        public int GetRandomMonsterId()
        {
            return monsterIds.Count == 0 ? 0 : monsterIds[UnityEngine.Random.Range(0, monsterIds.Count)];
        }

        public int GetWaveSize()
        {
            return UnityEngine.Random.Range(data.MinMonNum, data.MaxMonNum + 1);
        }

        public SecretSaveData GetSaveData()
        {
            return new SecretSaveData { ID = ID, CurrentLayer = CurrentLayer, HasAllPass = HasAllPass };
        }
    }
}

/*
 * Keeps the jewel catalogue built from the local tables and the current hero's jewels. For the
 * hero it holds the counts in the bag, a socket map per equipment position, a per-id count of
 * socketed jewels, a list of socket records and the jewel levels owned. Jewels move into sockets
 * through JewelBaseInfo.EquipJewel and back out through UnEquipJewelHelper, which keep the socket
 * map, counts and records in step; equipment changes resize sockets through FitSockets.
 * SaveJewelList and SaveJewelTaskData write changes locally and to the server. LoadJewelList and
 * LoadEquipFromServer rebuild state through SetSaveData, which needs the worn equipment loaded
 * first.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// 引用类型
    /// 保存部位、镶嵌位置和宝石ID
    /// </summary>
    public class EquipedJewelClass
    {
        public EquipPos Pos; // 部位
        public ObscuredInt PosId; // 镶嵌的位置
        public ObscuredInt JewelId; // 装备宝石的ID

        public EquipedJewelClass(EquipPos pos, int posId, int jewelId)
        {
            Pos = pos;
            PosId = posId;
            JewelId = jewelId;
        }
    }

    /// <summary>
    /// One save row per position holding jewels: EquipPos is the enum name, and JewelIDs is
    /// "socket#jewelId" pairs joined by commas, for example "1#101,3#205".
    /// </summary>
    public class EquipJewelSaveData
    {
        public string EquipPos;
        public string JewelIDs;
    }

    /// <summary>
    /// The jewel catalogue and the hero's jewels: those in the bag and those socketed in the worn
    /// equipment (the sockets belong to the equipment position; their number is the worn piece's
    /// JewelNum).
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class JewelManager : Singleton<JewelManager>
    {
        /// <summary>
        /// Local save keys for the socket rows, the bag list and the owned levels, each saved for
        /// the current hero through SaveHeroData.
        /// </summary>
        const string JewelListKey = "_JewelListData";
        const string JewelBagKey = "_JewelBagData";
        const string JewelTaskKey = "_JewelTaskData";

        /// <summary>
        /// Every jewel of the table, by id (common and super jewels).
        /// </summary>
        public Dictionary<ObscuredInt, JewelBaseInfo> AllJewelList = new Dictionary<ObscuredInt, JewelBaseInfo>();
        /// <summary>
        /// The super jewels' skills, by skill id.
        /// </summary>
        public Dictionary<int, JewelSkillInfo> AllJewelSkillDic = new Dictionary<int, JewelSkillInfo>();
        /// <summary>
        /// The jewels in the bag, by id (every id of the table has an entry).
        /// </summary>
        public Dictionary<int, ObscuredInt> JewelsBag = new Dictionary<int, ObscuredInt>();
        /// <summary>
        /// The sockets of each equipment position: socket id (from 1) to the jewel in it, or null.
        /// </summary>
        public Dictionary<EquipPos, Dictionary<ObscuredInt, JewelBaseInfo>> EquipJewelDic = new Dictionary<EquipPos, Dictionary<ObscuredInt, JewelBaseInfo>>();
        /// <summary>
        /// How many of each jewel are socketed, by id.
        /// </summary>
        public Dictionary<ObscuredInt, ObscuredInt> EquipedJewelList = new Dictionary<ObscuredInt, ObscuredInt>();
        /// <summary>
        /// One record per socketed jewel: position, socket and jewel id.
        /// </summary>
        public List<EquipedJewelClass> EquipedJewelRecords = new List<EquipedJewelClass>();

        /// <summary>
        /// The jewel levels the hero has owned, common and super (kept for the jewel tasks).
        /// </summary>
        Dictionary<int, bool> commonLevelDic = new Dictionary<int, bool>();
        /// <summary>
        /// superLevelDic is the super jewel half; the local save keeps only the keys, each as
        /// "Common#level" or "Super#level".
        /// </summary>
        Dictionary<int, bool> superLevelDic = new Dictionary<int, bool>();

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData" })]
        public override void InitLocalData()
        {
            AllJewelSkillDic.Clear();
            LocalData.Instance.AllJewelSkill.ForEach(delegate (JewelSkillData data)
            {
                AllJewelSkillDic[data.Id] = new JewelSkillInfo(data);
            });
            AllJewelList.Clear();
            LocalData.Instance.AllJewelData.ForEach(delegate (JewelData data)
            {
                JewelBaseInfo jewel;
                // A row becomes a SuperJewelInfo only when ThisJewelType equals the Super name
                // exactly; any other text, empty included, gives a CommonJewelInfo.
                if (data.ThisJewelType == JewelType.Super.ToString())
                {
                    jewel = new SuperJewelInfo(data);
                }
                else
                {
                    jewel = new CommonJewelInfo(data);
                }
                // Indexer assignment, so a repeated id keeps the later row instead of throwing.
                AllJewelList[data.Id] = jewel;
            });
            // Bag and socket state are rebuilt against the new catalogue, dropping any hero jewels
            // held before.
            ResetHeroJewels();
        }

        void ResetHeroJewels()
        {
            JewelsBag.Clear();
            // Every catalogue id starts at 0, so later lookups of table ids find an entry.
            foreach (ObscuredInt id in AllJewelList.Keys)
            {
                JewelsBag[(int)id] = 0;
            }
            EquipJewelDic.Clear();
            // Each EquipPos gets an empty map with no sockets; FitSockets must run before
            // EquipJewel can place anything there, otherwise the jewel goes to the bag.
            foreach (EquipPos pos in Enum.GetValues(typeof(EquipPos)))
            {
                EquipJewelDic.Add(pos, new Dictionary<ObscuredInt, JewelBaseInfo>());
            }
            EquipedJewelList.Clear();
            EquipedJewelRecords.Clear();
            commonLevelDic.Clear();
            superLevelDic.Clear();
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            ResetHeroJewels();
        }

        /// <summary>
        /// Puts jewels in the bag.
        /// </summary>
        public void GainNewJewel(JewelBaseInfo jewel, int num)
        {
            ObscuredInt have;
            // A missing id leaves have at its default of 0, so a new id starts its own count.
            JewelsBag.TryGetValue(jewel.Id, out have);
            JewelsBag[jewel.Id] = (int)have + num;
            // Records the jewel's level; isNewLevel decides whether the level list is saved as
            // well.
            Dictionary<int, bool> levels = jewel.ThisJewelType == JewelType.Super ? superLevelDic : commonLevelDic;
            bool isNewLevel = !levels.ContainsKey(jewel.Level);
            levels[jewel.Level] = true;
            Singleton<MessageManager>.Instance.CastEvent("Data", null, jewel, "GainJewel");
            SaveJewelList();
            if (isNewLevel)
            {
                SaveJewelTaskData();
            }
        }

        /// <summary>
        /// Takes the jewel out of a socket and back into the bag.
        /// </summary>
        public void UnEquipJewelHelper(EquipPos pos, int posId)
        {
            Dictionary<ObscuredInt, JewelBaseInfo> sockets;
            // Returns without effect when the position, its map, the socket or a jewel in it is
            // missing, so callers may pass empty sockets.
            if (!EquipJewelDic.TryGetValue(pos, out sockets) || sockets == null || !sockets.ContainsKey(posId) || sockets[posId] == null)
            {
                return;
            }
            JewelBaseInfo jewel = sockets[posId];
            // The socket stays as an empty key; only the jewel leaves it.
            sockets[posId] = null;
            ObscuredInt count;
            if (EquipedJewelList.TryGetValue(jewel.Id, out count))
            {
                // A count of 1 or less removes the id, so GetFightPower sees socketed ids only; a
                // count of 3 becomes 2.
                if ((int)count <= 1)
                {
                    EquipedJewelList.Remove(jewel.Id);
                }
                else
                {
                    EquipedJewelList[jewel.Id] = (int)count - 1;
                }
            }
            // Removes every record for this position and socket.
            EquipedJewelRecords.RemoveAll(r => r.Pos == pos && (int)r.PosId == posId);
            ObscuredInt have;
            JewelsBag.TryGetValue(jewel.Id, out have);
            JewelsBag[jewel.Id] = (int)have + 1;
            Singleton<MessageManager>.Instance.CastEvent("Data", null, jewel, "UnEquipJewel");
            SaveJewelList();
        }

        /// <summary>
        /// Fits a position's sockets to the piece now worn there: jewels in sockets the new piece
        /// lacks go back to the bag.
        /// </summary>
        public void ChangeEquip(EquipInfo preEquip, EquipInfo equip)
        {
            // A null new piece leaves the sockets unchanged and saves nothing.
            if (equip == null)
            {
                return;
            }
            // Only the new piece's position and socket count are used for the fitting.
            FitSockets(equip.EquipPosition, equip.JewelNum);
            SaveJewelList();
        }

        /// <summary>
        /// Makes pos hold exactly sockets 1 to jewelNum: higher sockets are emptied into the bag
        /// and removed, missing ones are added empty, and jewels in kept sockets stay. Example:
        /// sockets 1–4 fitted to 2 send the jewels in 3 and 4 to the bag; fitted back to 4, sockets
        /// 3 and 4 return empty.
        /// </summary>
        void FitSockets(EquipPos pos, int jewelNum)
        {
            Dictionary<ObscuredInt, JewelBaseInfo> sockets = EquipJewelDic.ContainsKey(pos) ? EquipJewelDic[pos] : null;
            if (sockets == null)
            {
                sockets = new Dictionary<ObscuredInt, JewelBaseInfo>();
                EquipJewelDic[pos] = sockets;
            }
            // Ids to drop are collected first so the map is not changed while its keys are being
            // enumerated.
            List<int> extra = new List<int>();
            foreach (ObscuredInt id in sockets.Keys)
            {
                if ((int)id > jewelNum)
                {
                    extra.Add(id);
                }
            }
            foreach (int id in extra)
            {
                // The socket is emptied (bag, count, record, save) before its key is removed.
                UnEquipJewelHelper(pos, id);
                sockets.Remove(id);
            }
            for (int i = 1; i <= jewelNum; i++)
            {
                if (!sockets.ContainsKey(i))
                {
                    sockets.Add(i, null);
                }
            }
        }

        /// <summary>
        /// The piece at a position came off: its jewels go back to the bag.
        /// </summary>
        public void TakeOffEquip(EquipPos pos)
        {
            Dictionary<ObscuredInt, JewelBaseInfo> sockets;
            if (!EquipJewelDic.TryGetValue(pos, out sockets) || sockets == null)
            {
                return;
            }
            // Keys are copied before the loop because UnEquipJewelHelper writes into this map.
            List<ObscuredInt> ids = new List<ObscuredInt>(sockets.Keys);
            foreach (ObscuredInt id in ids)
            {
                UnEquipJewelHelper(pos, id);
            }
            // Unlike UnloadAllJewel, this leaves the position with no sockets at all until
            // FitSockets runs again.
            sockets.Clear();
            SaveJewelList();
        }

        /// <summary>
        /// Every socketed jewel back to the bag (a rebirth).
        /// </summary>
        public void UnloadAllJewel()
        {
            // Positions and socket ids are copied before emptying; the sockets keep their keys, so
            // worn pieces keep their socket count.
            foreach (EquipPos pos in new List<EquipPos>(EquipJewelDic.Keys))
            {
                Dictionary<ObscuredInt, JewelBaseInfo> sockets = EquipJewelDic[pos];
                if (sockets == null)
                {
                    continue;
                }
                foreach (ObscuredInt id in new List<ObscuredInt>(sockets.Keys))
                {
                    UnEquipJewelHelper(pos, id);
                }
            }
            // Each UnEquipJewelHelper call has already saved; this raises the "Jewel" part of the
            // total power event.
            Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Jewel");
        }

        /// <summary>
        /// The fight power of the socketed jewels.
        /// </summary>
        public int GetFightPower()
        {
            // Sums Power times socketed count per id; ids missing from the catalogue add nothing.
            // Example: Power 40 with 3 socketed gives 120.
            int power = 0;
            foreach (KeyValuePair<ObscuredInt, ObscuredInt> pair in EquipedJewelList)
            {
                JewelBaseInfo jewel;
                if (AllJewelList.TryGetValue(pair.Key, out jewel))
                {
                    power += (int)jewel.Power * (int)pair.Value;
                }
            }
            return power;
        }

        /// <summary>
        /// The points a set of socketed jewels (id to count) gives: each common jewel its value
        /// on its attribute.
        /// </summary>
        public FLAttribute GetJewelAttribute(Dictionary<ObscuredInt, ObscuredInt> jewelList)
        {
            FLAttribute attri = FLAttribute.Empty();
            if (jewelList == null)
            {
                return attri;
            }
            foreach (KeyValuePair<ObscuredInt, ObscuredInt> pair in jewelList)
            {
                JewelBaseInfo jewel;
                // Only common jewels count; super jewels and unknown ids are skipped. Example:
                // FinalValue 2.5 with a count of 4 adds 10 to the jewel's thisFL attribute.
                CommonJewelInfo common = AllJewelList.TryGetValue(pair.Key, out jewel) ? jewel as CommonJewelInfo : null;
                if (common != null)
                {
                    attri.AddAttriValue(common.thisFL, (float)common.FinalValue * (int)pair.Value);
                }
            }
            return attri;
        }

        public void SaveJewelList()
        {
            // With no current hero nothing is saved.
            if (User.Me.CurHero == null)
            {
                return;
            }
            List<EquipJewelSaveData> equiped = new List<EquipJewelSaveData>();
            foreach (KeyValuePair<EquipPos, Dictionary<ObscuredInt, JewelBaseInfo>> pair in EquipJewelDic)
            {
                if (pair.Value == null)
                {
                    continue;
                }
                StringBuilder ids = new StringBuilder();
                foreach (KeyValuePair<ObscuredInt, JewelBaseInfo> socket in pair.Value)
                {
                    if (socket.Value == null)
                    {
                        continue;
                    }
                    if (ids.Length > 0)
                    {
                        ids.Append(',');
                    }
                    ids.Append((int)socket.Key).Append('#').Append(socket.Value.Id);
                }
                // Positions with no jewel are left out, and empty sockets are not written.
                if (ids.Length > 0)
                {
                    equiped.Add(new EquipJewelSaveData { EquipPos = pair.Key.ToString(), JewelIDs = ids.ToString() });
                }
            }
            // The bag keeps only positive counts, so the zero entries of unowned catalogue ids are
            // not saved.
            Dictionary<int, int> bag = new Dictionary<int, int>();
            foreach (KeyValuePair<int, ObscuredInt> pair in JewelsBag)
            {
                if ((int)pair.Value > 0)
                {
                    bag.Add(pair.Key, pair.Value);
                }
            }
            // The data is written locally under two keys and sent to the server as the socket rows
            // plus the id-to-count bag.
            LocalSaveDataManager.Instance.SaveHeroData(JewelListKey, equiped);
            List<string> bagList = new List<string>();
            foreach (KeyValuePair<int, int> pair in bag)
            {
                bagList.Add(pair.Key + "#" + pair.Value);
            }
            LocalSaveDataManager.Instance.SaveHeroData(JewelBagKey, bagList);
            Singleton<ServerDataManager>.Instance.SaveAllJewelData(equiped, bag);
        }

        public void SaveJewelTaskData()
        {
            if (User.Me.CurHero == null)
            {
                return;
            }
            // The local list keeps only the level keys; the server gets both dictionaries.
            List<string> levels = new List<string>();
            foreach (int level in commonLevelDic.Keys)
            {
                levels.Add("Common#" + level);
            }
            foreach (int level in superLevelDic.Keys)
            {
                levels.Add("Super#" + level);
            }
            LocalSaveDataManager.Instance.SaveHeroData(JewelTaskKey, levels);
            Singleton<ServerDataManager>.Instance.SaveJewelLevelData(commonLevelDic, superLevelDic);
        }

        /// <summary>
        /// Restores the bag and sockets; the worn equipment must be loaded already.
        /// </summary>
        void SetSaveData(List<EquipJewelSaveData> equiped, Dictionary<int, int> bag)
        {
            // The reset comes first so nothing from a previous hero survives. Sockets are then
            // fitted to the worn pieces before any jewel is placed, because EquipJewel sends
            // jewels for missing sockets to the bag.
            ResetHeroJewels();
            foreach (KeyValuePair<EquipPos, EquipInfo> pair in User.Me.CurHero.EquipedList)
            {
                if (pair.Value != null)
                {
                    FitSockets(pair.Key, pair.Value.JewelNum);
                }
            }
            if (bag != null)
            {
                foreach (KeyValuePair<int, int> pair in bag)
                {
                    // Saved counts overwrite the zeros, and ids not in the catalogue are added
                    // too.
                    JewelsBag[pair.Key] = pair.Value;
                }
            }
            if (equiped != null)
            {
                foreach (EquipJewelSaveData data in equiped)
                {
                    EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos), data.EquipPos);
                    // Rows with empty text, or whose position has no worn piece, are skipped.
                    if (string.IsNullOrEmpty(data.JewelIDs) || User.Me.CurHero.EquipedList[pos] == null)
                    {
                        continue;
                    }
                    foreach (string part in data.JewelIDs.Split(','))
                    {
                        // Each part is "socket#jewelId"; int.Parse throws FormatException on a
                        // malformed number.
                        string[] socket = part.Split('#');
                        JewelBaseInfo jewel;
                        if (AllJewelList.TryGetValue(int.Parse(socket[1]), out jewel))
                        {
                            // The catalogue entry clones itself into the socket, adding its count
                            // and record; the bag restored above is not lowered.
                            jewel.EquipJewel(pos, int.Parse(socket[0]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a JSON object mapping level to bool; the target is cleared first, so a null or
        /// non-object table leaves it empty.
        /// </summary>
        static void ReadLevelDic(JsonData table, Dictionary<int, bool> dic)
        {
            dic.Clear();
            if (table == null || !table.IsObject)
            {
                return;
            }
            foreach (string key in table.Keys)
            {
                dic[int.Parse(key)] = bool.Parse(table[key].ToString());
            }
        }

        static JsonData ParseJson(string text)
        {
            // Null or empty text gives null instead of being parsed.
            return string.IsNullOrEmpty(text) ? null : JsonMapper.ToObject(text);
        }

        [SingletonData("LoadData")]
        public void LoadJewelList()
        {
            List<EquipJewelSaveData> equiped = LocalSaveDataManager.Instance.LoadHeroDataList<EquipJewelSaveData>(JewelListKey);
            List<string> bagList = LocalSaveDataManager.Instance.LoadHeroDataList<string>(JewelBagKey);
            Dictionary<int, int> bag = new Dictionary<int, int>();
            if (bagList != null)
            {
                foreach (string entry in bagList)
                {
                    // Each bag entry is "id#count", in the form SaveJewelList writes.
                    string[] pair = entry.Split('#');
                    bag[int.Parse(pair[0])] = int.Parse(pair[1]);
                }
            }
            SetSaveData(equiped, bag);
            // Without a saved level list, the dictionaries stay empty as SetSaveData's reset left
            // them.
            List<string> levels = LocalSaveDataManager.Instance.LoadHeroDataList<string>(JewelTaskKey);
            if (levels != null)
            {
                commonLevelDic.Clear();
                superLevelDic.Clear();
                foreach (string entry in levels)
                {
                    // Entries tagged "Super" go to superLevelDic, and every other tag goes to
                    // commonLevelDic.
                    string[] pair = entry.Split('#');
                    (pair[0] == "Super" ? superLevelDic : commonLevelDic)[int.Parse(pair[1])] = true;
                }
            }
        }

        public void LoadEquipFromServer(JsonData data)
        {
            // The server save holds the socket rows and a bag object of id to count under
            // saveAllJewelData, and the level tables under jewelTaskData.
            string equipedJson = ServerSaveReader.GetJson(data, "saveAllJewelData", "EquipedJewelData");
            string bagJson = ServerSaveReader.GetJson(data, "saveAllJewelData", "BagJewelData");
            // Without saved jewels the hero has none, but the sockets still fit the worn pieces.
            Dictionary<int, int> bag = new Dictionary<int, int>();
            JsonData bagTable = ParseJson(bagJson);
            if (bagTable != null && bagTable.IsObject)
            {
                foreach (string key in bagTable.Keys)
                {
                    bag[int.Parse(key)] = int.Parse(bagTable[key].ToString());
                }
            }
            SetSaveData(JsonHelper.JsonToClasses<EquipJewelSaveData>(equipedJson), bag);
            string commonJson = ServerSaveReader.GetJson(data, "jewelTaskData", "CommonJewelDic");
            string superJson = ServerSaveReader.GetJson(data, "jewelTaskData", "SuperJewelDic");
            // A missing level table keeps the empty dictionary left by SetSaveData.
            if (commonJson != null)
            {
                ReadLevelDic(ParseJson(commonJson), commonLevelDic);
            }
            if (superJson != null)
            {
                ReadLevelDic(ParseJson(superJson), superLevelDic);
            }
        }
    }
}

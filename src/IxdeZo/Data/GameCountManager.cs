/*
 * Tallies what the current hero gains and spends per id (diamonds, items, genius fragments, pet
 * fragments, jewels), and remembers the balance each counted change left so that a later Check
 * call can compare it with the hero's live balance. Add and Cost methods read the balance at call
 * time, so a call made before the hero's data changes leaves a stale value that the next Check
 * reports through AntiCheatManager. Each Check then takes the live balance as known. CheckPet is
 * the exception: it drops the pet entry instead. A rebirth message or RefreshData forgets every
 * known balance and reseeds only the diamond one. The diamond totals and account flag are saved
 * locally, all tallies go to the server, and both are read back by Load and LoadFromServer.
 */
using System.Collections;
using System.Collections.Generic;
using IxdeZo.AntiCheat;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// Counts what the hero gains and spends (diamonds, items, genius fragments, pet fragments,
    /// jewels) and checks, before a spend, that the balance is still the one the last counted
    /// change left; a balance changed some other way is reported as suspect.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class GameCountManager : Singleton<GameCountManager>
    {
        /// <summary>
        /// Key of this manager's entry in the local hero save.
        /// </summary>
        const string SaveKey = "_GameCountData";

        /// <summary>
        /// Per-id running totals. These tables are sent to the server and cleared for a new hero,
        /// but the local save holds only the diamond totals and the flag.
        /// </summary>
        Dictionary<int, int> itemGetDic = new Dictionary<int, int>();
        Dictionary<int, int> itemUseDic = new Dictionary<int, int>();
        Dictionary<int, int> geniusGetDic = new Dictionary<int, int>();
        Dictionary<int, int> geniusUseDic = new Dictionary<int, int>();
        Dictionary<int, int> petGetDic = new Dictionary<int, int>();
        Dictionary<int, int> jewelGetDic = new Dictionary<int, int>();
        Dictionary<int, int> jewelUseDic = new Dictionary<int, int>();
        int diamondGet;
        int diamondUse;
        /// <summary>
        /// Set only by SetAccountEnable or by a load. It is saved, and InitNewHeroData does not
        /// reset it.
        /// </summary>
        bool accountEnable;

        // The balances the last counted change left, by kind then id.
        int? knownDiamond;
        /// <summary>
        /// An id missing from these tables makes its next Check record the balance without
        /// reporting. For example, the first CheckItem(7) after a reset only stores the count.
        /// </summary>
        Dictionary<int, int> knownItem = new Dictionary<int, int>();
        Dictionary<int, int> knownGenius = new Dictionary<int, int>();
        Dictionary<int, int> knownPet = new Dictionary<int, int>();

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            // Rebirth arrives as a "Data" message with key "Reborn_hero".
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
        }

        void DataEventHandler(string key, Hashtable hash)
        {
            // A rebirth resets balances without counting; start again from what it left.
            if (key == "Reborn_hero")
            {
                // After this, only the diamond balance is known again. Item, genius and pet checks
                // only record until counted changes refill their tables.
                ForgetKnownBalances();
                RefreshData();
            }
        }

        void ForgetKnownBalances()
        {
            knownDiamond = null;
            knownItem.Clear();
            knownGenius.Clear();
            knownPet.Clear();
        }

        static void AddTo(Dictionary<int, int> dic, int id, int num)
        {
            int old;
            // A missing id leaves old at 0, so AddTo(d, 5, 3) then AddTo(d, 5, 2) gives d[5] = 5.
            dic.TryGetValue(id, out old);
            dic[id] = old + num;
        }

        void Report(string what, int known, int now)
        {
            // The report text looks like "CountCheating: Diamond 100 -> 130".
            MonoSingleton<AntiCheatManager>.Instance.SendSuspection("CountCheating: " + what + " " + known + " -> " + now);
        }

        /// <summary>
        /// Counting starts for a newly created hero of the account.
        /// </summary>
        public void SetAccountEnable()
        {
            // The flag is set before Save so that the saved data carries it.
            accountEnable = true;
            RefreshData();
            Save();
        }

        public void AddDiamond(int num)
        {
            diamondGet += num;
            // The hero's diamond value is cast to int, and the known balance becomes the balance
            // after this change.
            knownDiamond = (int)User.Me.CurHero.Diamond;
        }

        public void CostDiamond(int num)
        {
            diamondUse += num;
            knownDiamond = (int)User.Me.CurHero.Diamond;
        }

        public void CheckDiamond()
        {
            int now = (int)User.Me.CurHero.Diamond;
            // No report is sent while the known balance is unset (after a reset with no hero, or a
            // rebirth). For example, known 100 and live 130 reports "Diamond 100 -> 130". Known
            // then becomes 130, so the same gap is reported only once.
            if (knownDiamond.HasValue && knownDiamond.Value != now)
            {
                Report("Diamond", knownDiamond.Value, now);
            }
            knownDiamond = now;
        }

        int ItemCount(int id)
        {
            ItemInfo item = Singleton<ItemManager>.Instance.GetItemInfoByID(id);
            // An id with no item info counts as 0.
            return item == null ? 0 : (int)User.Me.CurHero.ItemInfoList[item];
        }

        public void AddItem(int id, int num)
        {
            AddTo(itemGetDic, id, num);
            knownItem[id] = ItemCount(id);
        }

        public void CostItem(int id, int num)
        {
            AddTo(itemUseDic, id, num);
            knownItem[id] = ItemCount(id);
        }

        public void CheckItem(int id)
        {
            int now = ItemCount(id);
            int known;
            // An unknown id is recorded without a report, and a known one is overwritten with the
            // live count.
            if (knownItem.TryGetValue(id, out known) && known != now)
            {
                Report("Item_" + id, known, now);
            }
            knownItem[id] = now;
        }

        int GeniusFragCount(int id)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt num;
            // A genius the hero holds no fragments of counts as 0.
            return User.Me.CurHero.GeniusFragList.TryGetValue(id, out num) ? (int)num : 0;
        }

        public void AddGenius(int id, int num)
        {
            AddTo(geniusGetDic, id, num);
            knownGenius[id] = GeniusFragCount(id);
        }

        public void CostGenius(int id, int num)
        {
            AddTo(geniusUseDic, id, num);
            knownGenius[id] = GeniusFragCount(id);
        }

        public void CheckGenius(int id)
        {
            int now = GeniusFragCount(id);
            int known;
            if (knownGenius.TryGetValue(id, out known) && known != now)
            {
                Report("Genius_" + id, known, now);
            }
            knownGenius[id] = now;
        }

        public void AddPet(int id, int num)
        {
            AddTo(petGetDic, id, num);
            // The pet fragment count comes from PetManager, not from the hero's own lists.
            knownPet[id] = (int)Singleton<PetManager>.Instance.GetPetFragNum(id);
        }

        /// <summary>
        /// Pet fragments are spent right after this check, so the known balance is dropped.
        /// </summary>
        public void CheckPet(int id)
        {
            int now = (int)Singleton<PetManager>.Instance.GetPetFragNum(id);
            int known;
            if (knownPet.TryGetValue(id, out known) && known != now)
            {
                Report("Pet_" + id, known, now);
            }
            // With no counted pet spend here, removing the entry keeps the coming drop from being
            // reported later. A pet balance is therefore known only between AddPet and the next
            // CheckPet.
            knownPet.Remove(id);
        }

        public void AddJewel(int id, int num)
        {
            // Jewels are tallied only; no balance is kept or checked for them.
            AddTo(jewelGetDic, id, num);
        }

        /// <summary>
        /// Takes the current balances as known (after loading or a reset).
        /// </summary>
        public void RefreshData()
        {
            // Clears every known table. With no current hero the diamond balance also stays
            // unknown.
            ForgetKnownBalances();
            if (User.Me.CurHero != null)
            {
                knownDiamond = (int)User.Me.CurHero.Diamond;
            }
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            // Only the tallies and known balances are reset; accountEnable keeps its value.
            itemGetDic.Clear();
            itemUseDic.Clear();
            geniusGetDic.Clear();
            geniusUseDic.Clear();
            petGetDic.Clear();
            jewelGetDic.Clear();
            jewelUseDic.Clear();
            diamondGet = 0;
            diamondUse = 0;
            ForgetKnownBalances();
        }

        public void Save()
        {
            // Without a current hero nothing is written locally or to the server.
            if (User.Me.CurHero == null)
            {
                return;
            }
            // The local save gets the diamond totals and flag, while the server call gets these
            // and every per-id table.
            GameCountSaveData data = new GameCountSaveData { DiamondGet = diamondGet, DiamondUse = diamondUse, AccountEnable = accountEnable };
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, data);
            Singleton<ServerDataManager>.Instance.SaveGameCountData(itemGetDic, itemUseDic, geniusGetDic, geniusUseDic, petGetDic, jewelGetDic, jewelUseDic, data);
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            // Local loading never touches the per-id tables. Missing data leaves the current
            // totals as they are.
            GameCountSaveData data = LocalSaveDataManager.Instance.LoadHeroData<GameCountSaveData>(SaveKey);
            if (data != null)
            {
                diamondGet = data.DiamondGet;
                diamondUse = data.DiamondUse;
                accountEnable = data.AccountEnable;
            }
        }

        public void LoadFromServer(JsonData data)
        {
            JsonData entry = ServerSaveReader.GetEntry(data, "saveGameCountData");
            // A missing or non-object entry leaves all tallies unchanged.
            if (entry == null || !entry.IsObject)
            {
                return;
            }
            // Each table is replaced only when its field is present and holds an object. Otherwise
            // the current counts stay.
            ReadCountDic(entry, "ItemGetList", itemGetDic);
            ReadCountDic(entry, "ItemUseList", itemUseDic);
            ReadCountDic(entry, "GeniusGetList", geniusGetDic);
            ReadCountDic(entry, "GeniusUseList", geniusUseDic);
            ReadCountDic(entry, "PetGetList", petGetDic);
            ReadCountDic(entry, "JewelGetList", jewelGetDic);
            ReadCountDic(entry, "JewelUseList", jewelUseDic);
            string json = ServerSaveReader.GetJson(data, "saveGameCountData", "GameCountData");
            // Without the nested save JSON, the diamond totals and flag keep their current values.
            if (json != null)
            {
                GameCountSaveData save = JsonHelper.Deserialize<GameCountSaveData>(json);
                diamondGet = save.DiamondGet;
                diamondUse = save.DiamondUse;
                accountEnable = save.AccountEnable;
            }
        }

        /// <summary>
        /// A saved count table is the JSON text of an object from id to count.
        /// </summary>
        static void ReadCountDic(JsonData entry, string field, Dictionary<int, int> dic)
        {
            if (!entry.ContainsKey(field) || entry[field] == null)
            {
                return;
            }
            // The field may hold JSON text, which is parsed first, or an already parsed object.
            JsonData table = entry[field].IsString ? JsonMapper.ToObject((string)entry[field]) : entry[field];
            if (table == null || !table.IsObject)
            {
                return;
            }
            // Clearing happens only after the table has been validated, so a bad field keeps the
            // old counts.
            dic.Clear();
            foreach (string key in table.Keys)
            {
                // int.Parse throws FormatException on a non-numeric key or value. The table is
                // then left cleared and only partly filled.
                dic[int.Parse(key)] = int.Parse(table[key].ToString());
            }
        }
    }
}

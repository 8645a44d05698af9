/*
 * Turns each cleared secret-area layer into a magic card and lets the player open the cards oldest
 * first. A "NextSecretLayer" stage event with a secretID makes a weighted draw of one row from
 * that area's SecretDropData rows. The drawn reward is appended to CurrentMagicCardList, saved
 * locally and to the server, and announced as "GetMagicCard". UseNewMagicCard removes the front
 * card, grants and shows its reward, saves, and announces "ReceiveMagicCard". Load or
 * LoadFromServer replace the list, and a new hero starts with it empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// Magic cards: each layer cleared in a secret area gives a card holding a reward drawn from
    /// that area's drop table; opening a card grants its reward.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class MagicCardManager : Singleton<MagicCardManager>
    {
        /// <summary>
        /// Key for the hero's card list in the local save.
        /// </summary>
        const string SaveKey = "_MagicCardData";

        /// <summary>
        /// The cards not opened yet, oldest first.
        /// </summary>
        public List<MagicCardSaveData> CurrentMagicCardList = new List<MagicCardSaveData>();

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(StageEventHandler, "Stage");
        }

        void StageEventHandler(string key, Hashtable hash)
        {
            // Only this key with a secretID opens a card; the id is parsed from its text, so a
            // non-numeric value makes int.Parse throw.
            if (key == "NextSecretLayer" && hash != null && hash["secretID"] != null)
            {
                GainMagicCard(int.Parse(hash["secretID"].ToString()));
            }
        }

        void GainMagicCard(int secretId)
        {
            List<SecretDropData> rows = LocalData.Instance.SecretDropDataList.FindAll(d => d.SecretId == secretId);
            List<RandomObject> pool = new List<RandomObject>();
            for (int i = 0; i < rows.Count; i++)
            {
                // Id is the row's index in rows, so the picked object maps straight back to its
                // drop row; the row's Weight sets its chance.
                pool.Add(new RandomObject { Id = i, Weight = rows[i].Weight });
            }
            List<RandomObject> picked = RandomHelper.GetRandomList(pool, 1);
            // When the draw returns nothing, no card is added, saved or announced.
            if (picked.Count == 0)
            {
                return;
            }
            SecretDropData row = rows[picked[0].Id];
            // Appending keeps the list oldest first; the reward type is kept as a CommonRewardType
            // name.
            CurrentMagicCardList.Add(new MagicCardSaveData { RewardType = row.RewardType, RewardId = row.RewardId, RewardNum = row.RewardNum });
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "GetMagicCard");
        }

        /// <summary>
        /// Opens the oldest card: its reward is granted and shown.
        /// </summary>
        public void UseNewMagicCard()
        {
            if (CurrentMagicCardList.Count == 0)
            {
                return;
            }
            MagicCardSaveData card = CurrentMagicCardList[0];
            // The card leaves the list before its reward is granted.
            CurrentMagicCardList.RemoveAt(0);
            // The stored name is parsed back to CommonRewardType, and Enum.Parse throws on a name
            // that is not a member.
            CommonRewardData reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), card.RewardType), card.RewardId, card.RewardNum);
            // With no reward object the card is still used up and the list is still saved.
            if (reward != null)
            {
                RewardHelper.GetReward(reward, RewardSourceType.Other);
                RewardHelper.ShowCommonRewardPopup(reward);
            }
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "ReceiveMagicCard");
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            // Clears memory only; nothing is saved here.
            CurrentMagicCardList.Clear();
        }

        public void Save()
        {
            // Without a current hero nothing is written, and the in-memory list stays as it is.
            if (User.Me.CurHero == null)
            {
                return;
            }
            // Both stores get a copy taken at this moment, not the live list.
            List<MagicCardSaveData> list = new List<MagicCardSaveData>(CurrentMagicCardList);
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, list);
            Singleton<ServerDataManager>.Instance.SaveMagicCardData(list);
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            List<MagicCardSaveData> list = LocalSaveDataManager.Instance.LoadHeroDataList<MagicCardSaveData>(SaveKey);
            // A missing local save leaves the current list untouched.
            if (list != null)
            {
                CurrentMagicCardList = list;
            }
        }

        public void LoadFromServer(JsonData data)
        {
            // A null result means the reply has no card data, and the list is kept.
            string json = ServerSaveReader.GetJson(data, "magicCardData", "MagicCardData");
            if (json != null)
            {
                CurrentMagicCardList = JsonHelper.JsonToClasses<MagicCardSaveData>(json);
            }
        }
    }
}

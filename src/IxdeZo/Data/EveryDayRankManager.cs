/*
 * Holds ranking records. It has a serializable pet-ranking reward config row, a view of that row
 * that turns its reward type text, id and count into a reward object and keeps its activity type,
 * and a rank entry pairing a hero id and name with a rank and a value.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using LitJson;

namespace IxdeZo.Data
{
    [Serializable]
    public class PetRankRewardData
    {
        //CSV
        public int ID;
        public string Rank;
        public string RewardType;
        public int RewardId;
        public int RewardNum;
        public int ActivityType;
    }
    public class PetRankRewardInfo : RankRewardInfo
    {
        public int ActivityType;
        public PetRankRewardInfo(PetRankRewardData data)
        {
            ID = data.ID;
            Rank = data.Rank;
            ActivityType = data.ActivityType;
            // RewardType must spell a CommonRewardType member name exactly, or Enum.Parse throws.
            theReward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardId, data.RewardNum);
        }
    }

   
    public class BaseRankInfo
    {
        public string HeroUUID;
        public int Rank;
        public string Name;
        public int Value;
        public BaseRankInfo(string uuid, string name, int rank, int value)
        {
            HeroUUID = uuid;
            Name = name;
            Rank = rank;
            Value = value;
        }
    }
}

/*
 * Carries one ranking entry for total purchases: a hero's id and display name, its rank and the
 * ranked value, all set by the constructor.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
namespace IxdeZo.Data
{
    public class TotalPurchaseInfo
    {
        //ClientAndRankInfo
        public string HeroUUID;
        public int Rank;
        public string Name;
        public int Value;
        public TotalPurchaseInfo(string uuid, string name, int rank, int value)
        {
            HeroUUID = uuid;
            Name = name;
            Rank = rank;
            Value = value;
        }
    }
}

// The game's switches and prices shipped in the "unidata" asset (a prefab made at data init): version, cache timing, store prices, ratios.
using UnityEngine;

namespace IxdeZo.Data
{
    public class UniData : MonoSingleton<UniData>
    {
        /// <summary>Shown on the login window.</summary>
        public string VersionName;
        /// <summary>Server replies' signatures are checked (ServerManager).</summary>
        public bool EnableSecureConnection;
        /// <summary>Seconds between local cache writes.</summary>
        public float CacheInterval;
        /// <summary>Seconds between save ticks.</summary>
        public float CacheTickInterval;
        /// <summary>The number of local save keys a complete hero save holds.</summary>
        public int LocalKeyNum;

        public int SilverOncePrice;
        public int SilverTencePrice;
        public int GoldOncePrice;
        public int GoldTencePrice;
        public int DevelopFundPrice;
        public int SendFriendCoinNumOnce;
        public int PetOncePrice;
        public int PetTencePrice;
        public int PetWashNum;
        public int ChangeNamePrice;
        public int PetActivityOncePrice;
        public int PetActivityTencePrice;
        public int AdvAutuWinPrice;
        public float PVPDefenceHPBonus;

        public int FriendLimit;
        public int GuildBattleNeedMaxStage;

        /// <summary>Percent chance a gold/exp monster is born in a room (past stage 8).</summary>
        public float GoldExpMonsterBornRatio;
        public float GoldMonsterRatio;
        public float ExpMonsterRatio;
    }
}

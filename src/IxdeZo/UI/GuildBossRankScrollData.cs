/*
 * Wraps a GuildBossGuildRankShowData as LoopItemData so a looping scroll list can hold guild rank
 * rows.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using CodeStage.AntiCheat.ObscuredTypes;


namespace IxdeZo.UI
{
    public class GuildBossRankScrollData : LoopItemData
    {

        public GuildBossGuildRankShowData guildData;
        public GuildBossRankScrollData(GuildBossGuildRankShowData sourceData)
        {
            this.guildData = sourceData;
        }
    }
}

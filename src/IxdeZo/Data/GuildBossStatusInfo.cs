// The guild bosses' state for the player: each boss's HP, the guild's total damage, chances and encouragements.
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class GuildBossStatusInfo
    {
        public List<GuildBossSimpleData> GuildBossDataList = new List<GuildBossSimpleData>();
        public long TotalDamage;
        public int ChallengeChanceRemain;
        public int EncourageCount;
        public bool IsGuildBossFightAvailable;
    }
}

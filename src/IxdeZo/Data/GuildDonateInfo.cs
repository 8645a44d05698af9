// The guild's donation state for the player: donations left today, today's tier and the log.
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class GuildDonateInfo
    {
        public int RemainChance;
        /// <summary>
        /// The tier donated today, 0 when none.
        /// </summary>
        public int MyDonateLevelToday;
        public List<GuildDonateLogData> DonateLogDataList = new List<GuildDonateLogData>();
    }
}

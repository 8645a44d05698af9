// Save data of the guild module: the player's guild gold.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildCommonSaveData
    {
        public int MyGuildGold;
    }
}

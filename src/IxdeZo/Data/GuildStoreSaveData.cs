using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// How many times a guild, world or battle store item was bought.
    /// </summary>
    [Serializable]
    public class GuildStoreSaveData
    {
        public int ID;
        public int CurrentPurchaseTimes;
    }
}

// The game's module unlock table row (LocalData.ModuleUnlockDataList).
using System;

namespace FensaVel.Guider
{
    [Serializable]
    public class ModuleUnlockData
    {
        /// <summary>A ModuleEnum member name.</summary>
        public string Module;
        /// <summary>The best stage at which the module opens.</summary>
        public int UnlockStage;
        /// <summary>From this best stage on, the fight window tells the player what unlocks next.</summary>
        public int StartGuiderStage;
        /// <summary>That hint (a localization key).</summary>
        public string GuiderText;
    }
}

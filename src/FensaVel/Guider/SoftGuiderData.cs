// The game's stage guide table row (LocalData.SoftGuiderDataList).
using System;

namespace FensaVel.Guider
{
    [Serializable]
    public class SoftGuiderData
    {
        public int GuiderId;
        /// <summary>The higher runs first when several are due.</summary>
        public int Priority;
        /// <summary>A GuiderTag member name.</summary>
        public string Tag;
        /// <summary>Due once the best stage reaches this.</summary>
        public int TriggerStage;
        /// <summary>The window it runs on.</summary>
        public string RelateKeyPage;
        /// <summary>Its steps: StepData ids joined by commas.</summary>
        public string StepList;
    }
}

// The game's first-open guide table row (LocalData.FOGuiderDataList): runs the first time its window opens.
using System;

namespace FensaVel.Guider
{
    [Serializable]
    public class FirstOpenGuiderData
    {
        public int GuiderId;
        public int Priority;
        /// <summary>A GuiderTag member name.</summary>
        public string Tag;
        /// <summary>The window whose first open starts it.</summary>
        public string KeyPage;
        /// <summary>Its steps: StepData ids joined by commas.</summary>
        public string StepList;
    }
}

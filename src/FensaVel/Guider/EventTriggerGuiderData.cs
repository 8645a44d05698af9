// The game's event guide table row (LocalData.EventTriggerGuiderDataList): runs when a "Data" event key is cast.
using System;

namespace FensaVel.Guider
{
    [Serializable]
    public class EventTriggerGuiderData
    {
        public int GuiderId;
        public int Priority;
        /// <summary>A GuiderTag member name.</summary>
        public string Tag;
        /// <summary>The "Data" event key that starts it.</summary>
        public string EventKey;
        /// <summary>Its steps: StepData ids joined by commas.</summary>
        public string StepList;
    }
}

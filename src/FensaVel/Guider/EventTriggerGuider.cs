// The game's guide that runs when its "Data" event key is cast; its steps wait for their window to be ready.
using System;

namespace FensaVel.Guider
{
    public class EventTriggerGuider : BaseGuider
    {
        public string EventKey;

        public EventTriggerGuider(EventTriggerGuiderData data)
        {
            GuiderId = data.GuiderId;
            Priority = data.Priority;
            EventKey = data.EventKey;
            Tag = (GuiderTag)Enum.Parse(typeof(GuiderTag), data.Tag);
            ResolveStepData(data.StepList);
            GType = GuiderType.EventTrigger;
        }
    }
}

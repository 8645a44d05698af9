// The game's guide that runs the first time its window opens.
using System;

namespace FensaVel.Guider
{
    public class FirstOpenGuider : BaseGuider
    {
        public string KeyPage;

        public FirstOpenGuider(FirstOpenGuiderData data)
        {
            GuiderId = data.GuiderId;
            Priority = data.Priority;
            KeyPage = data.KeyPage;
            Tag = (GuiderTag)Enum.Parse(typeof(GuiderTag), data.Tag);
            ResolveStepData(data.StepList);
            GType = GuiderType.FirstOpen;
        }
    }
}

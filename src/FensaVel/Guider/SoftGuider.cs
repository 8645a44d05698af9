/*
 * Builds a soft guider from its data record: it copies the ids, priority and trigger stage, then
 * resolves the steps.
 */
using System;
using UnityEngine;

namespace FensaVel.Guider
{
    public class SoftGuider : BaseGuider
    {
	    public int TriggerStage;
        public string RelateKeyPage;

        public SoftGuider(SoftGuiderData sgData)
        {
            TriggerStage = sgData.TriggerStage;
            GuiderId = sgData.GuiderId;
            Priority = sgData.Priority;
	        RelateKeyPage = sgData.RelateKeyPage;
            // Enum.Parse throws if the tag text is not a GuiderTag name.
            Tag = (GuiderTag)Enum.Parse(typeof(GuiderTag), sgData.Tag);
            ResolveStepData(sgData.StepList);
            GType = GuiderType.Soft;
        }
    }
}

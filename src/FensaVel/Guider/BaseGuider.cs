// The game's base of a guide: its id, tag and kind, its steps (from StepData rows), and running them in order.
using System;
using System.Collections.Generic;

namespace FensaVel.Guider
{
    public class BaseGuider
    {
        public int GuiderId;
        public int Priority;
        public GuiderTag Tag;
        public GuiderType GType;
        /// <summary>All steps were done (or the saved state says so).</summary>
        public bool IsFinished;

        public List<StepInfo> StepList = new List<StepInfo>();

        private int curStepIndex;
        private Action onGuiderEnd;

        /// <summary>Builds the steps from "id,id,..." of StepData rows, in StepIdInGuider order.</summary>
        protected void ResolveStepData(string stepList)
        {
            StepList.Clear();
            if (string.IsNullOrEmpty(stepList))
            {
                return;
            }
            foreach (string part in stepList.Split(','))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                int stepId = int.Parse(part);
                StepData data = MonoSingleton<LocalData>.Instance.StepDataList.Find(s => s.StepId == stepId);
                if (data == null)
                {
                    continue;
                }
                StepInfo step = new StepInfo(data);
                step.BelongedGuider = this;
                StepList.Add(step);
            }
            StepList.Sort((a, b) => a.StepIdInGuider.CompareTo(b.StepIdInGuider));
        }

        /// <summary>Runs the steps one after another; when the last ends the guide is finished and onEnd runs.</summary>
        public void Start(Action onEnd)
        {
            onGuiderEnd = onEnd;
            curStepIndex = 0;
            RunCurStep();
        }

        private void RunCurStep()
        {
            if (curStepIndex >= StepList.Count)
            {
                IsFinished = true;
                if (onGuiderEnd != null)
                {
                    onGuiderEnd();
                }
                return;
            }
            StepList[curStepIndex].Start(OnStepEnd);
        }

        private void OnStepEnd(StepInfo step)
        {
            curStepIndex++;
            RunCurStep();
        }

        public GuiderSaveData GetSaveData()
        {
            return new GuiderSaveData { GuiderId = GuiderId, IsFinished = IsFinished };
        }
    }
}

// Stand-in for Anti-Cheat Toolkit's ObscuredCheatingDetector: reports an obscured value whose plain copy was changed behind its back.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        private static Action detectionCallback;

        public static bool IsRunning
        {
            get { return detectionCallback != null; }
        }

        /// <summary>
        /// Watches every obscured value read from now on; the first altered one calls back once
        /// and stops the detection.
        /// </summary>
        public static void StartDetection(Action callback)
        {
            detectionCallback = callback;
        }

        public static void StopDetection()
        {
            detectionCallback = null;
        }

        internal static void ReportAlteration()
        {
            Action callback = detectionCallback;
            if (callback == null)
            {
                return;
            }
            detectionCallback = null;
            callback();
        }
    }
}

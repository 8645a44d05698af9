// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: the tamper-report hook the game subscribes to (the game stores nothing through it).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        /// <summary>
        /// Raised when a value stored through ObscuredPrefs fails its check.
        /// </summary>
        public static Action onAlterationDetected;
    }
}

// Stand-in for Unity's QualitySettings (keeps the chosen quality level).
namespace UnityEngine
{
    public static class QualitySettings
    {
        /// <summary>Unity's six default levels, Fastest (0) to Fantastic (5); a new project starts at Good (3).</summary>
        private const int LevelCount = 6;
        private static int s_Level = 3;

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_Level = Mathf.Clamp(index, 0, LevelCount - 1);
        }
    }
}

// Stand-in for Unity's Random (one seeded System.Random shared by the game).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>Reseeds the generator, as Unity's Random.InitState does (tests use it for repeatable draws).</summary>
        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        /// <summary>0 to 1, both inclusive in Unity; here 1 is never drawn.</summary>
        public static float value { get { return (float)s_Random.NextDouble(); } }

        /// <summary>Integer range: min inclusive, max exclusive (min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            return max > min ? s_Random.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)s_Random.NextDouble();
        }
    }
}

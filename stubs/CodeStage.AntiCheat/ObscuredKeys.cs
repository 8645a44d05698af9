// Stand-in for Anti-Cheat Toolkit's key source: the random masks the obscured types hide their values with.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredKeys
    {
        /// <summary>
        /// A fresh non-zero mask for one stored value.
        /// </summary>
        internal static int NextInt()
        {
            int key;
            do
            {
                key = Random.Shared.Next(int.MinValue, int.MaxValue);
            }
            while (key == 0);
            return key;
        }

        internal static long NextLong()
        {
            long key;
            do
            {
                key = Random.Shared.NextInt64(long.MinValue, long.MaxValue);
            }
            while (key == 0);
            return key;
        }
    }
}

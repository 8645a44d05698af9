// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: text kept in PlayerPrefs beside a hash of its key and value; a value
// whose hash no longer matches (edited in the prefs outside the game) raises onAlterationDetected, once per run.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string HashSuffix = "_ACTkHash";
        private static bool alterationReported;

        /// <summary>
        /// Raised when a value stored through ObscuredPrefs fails its check.
        /// </summary>
        public static Action onAlterationDetected;

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.SetString(key + HashSuffix, Hash(key, value));
        }

        /// <summary>The value kept under key (defaultValue when there is none); a value that fails its check is still returned.</summary>
        public static string GetString(string key, string defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }
            string value = PlayerPrefs.GetString(key);
            if (PlayerPrefs.GetString(key + HashSuffix, string.Empty) != Hash(key, value) && !alterationReported)
            {
                alterationReported = true;
                if (onAlterationDetected != null)
                {
                    onAlterationDetected();
                }
            }
            return value;
        }

        private static string Hash(string key, string value)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(key + "\n" + value)));
            }
        }
    }
}

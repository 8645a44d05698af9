// Stand-in for Unity's SystemInfo (the device the game runs on).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// Stable for one machine and one persistent data folder: a hash of both, as 32 hex digits
        /// the way an Android device reports it.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName + "|" + Application.persistentDataPath;
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(seed));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}

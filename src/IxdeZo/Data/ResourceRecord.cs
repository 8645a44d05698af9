using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.AntiCheat;

namespace IxdeZo.Data
{
    /// <summary>
    /// A second record of resource amounts (e.g. "Item_3"): every legitimate change writes it,
    /// and a check finds the amount changed some other way and reports it as suspect.
    /// </summary>
    public static class ResourceRecord
    {
        static Dictionary<string, int> records = new Dictionary<string, int>();

        /// <summary>
        /// Starts recording a resource at its current amount.
        /// </summary>
        public static void CreateValue(string key, ObscuredInt value)
        {
            records[key] = (int)value;
        }

        public static void SetValue(string key, ObscuredInt value)
        {
            records[key] = (int)value;
        }

        /// <summary>
        /// True when the amount matches the record (or the resource is not recorded); a
        /// mismatch is reported to the anti-cheat manager.
        /// </summary>
        public static bool CheckValue(string key, ObscuredInt value)
        {
            int recorded;
            if (!records.TryGetValue(key, out recorded) || recorded == (int)value)
            {
                return true;
            }
            MonoSingleton<AntiCheatManager>.Instance.SendSuspection("ResourceCheating: " + key + " " + recorded + " -> " + (int)value);
            records[key] = (int)value;
            return false;
        }
    }
}

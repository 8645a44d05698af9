// The game's stopwatch by name: marks ("Begin", "End") are inserted under a key and the time between two is read.
using System;
using System.Collections.Generic;

namespace IxdeZo
{
    public static class TimeDebugHelper
    {
        private static Dictionary<string, Dictionary<string, DateTime>> marks = new Dictionary<string, Dictionary<string, DateTime>>();

        /// <summary>Records now as the mark tag of key (a later insert of the same tag replaces it).</summary>
        public static void Insert(string key, string tag)
        {
            if (!marks.ContainsKey(key))
            {
                marks.Add(key, new Dictionary<string, DateTime>());
            }
            marks[key][tag] = DateTime.Now;
        }

        /// <summary>Whole seconds from mark fromTag to mark toTag of key; 0 while either is missing.</summary>
        public static int GetTime(string key, string fromTag, string toTag)
        {
            Dictionary<string, DateTime> keyMarks;
            if (!marks.TryGetValue(key, out keyMarks) || !keyMarks.ContainsKey(fromTag) || !keyMarks.ContainsKey(toTag))
            {
                return 0;
            }
            return (int)(keyMarks[toTag] - keyMarks[fromTag]).TotalSeconds;
        }
    }
}

// Loads UI prefabs from Resources by path ("Activity\\activityButton" style separators allowed) and keeps each loaded one.
using System.Collections.Generic;
using UnityEngine;

namespace FensaVel
{
    public static class ResourcesGetHelper
    {
        private static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        /// <summary>
        /// Forgets the prefabs loaded so far (a new stage load reads them again).
        /// </summary>
        public static void Init()
        {
            cache.Clear();
        }

        public static GameObject GetResource(string path)
        {
            string key = path.Replace('\\', '/');
            GameObject prefab;
            if (!cache.TryGetValue(key, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>(key);
                cache[key] = prefab;
            }
            return prefab;
        }
    }
}

// Stand-in for Unity's Resources (assets from the Resources/ folder under EngineHost.ContentRoot: prefab JSON and text files).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>Resources/&lt;path&gt;.prefab.json gives a prefab template, Resources/&lt;path&gt;.txt|.json|.bytes|.lua|.csv a TextAsset; null when there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = AssetFiles.Locate(Path.Combine(EngineHost.ContentRoot, "Resources"), path, systemTypeInstance);
            if (file == null)
            {
                return null;
            }
            return AssetFiles.AsType(AssetFiles.Load(file, systemTypeInstance), systemTypeInstance);
        }

        /// <summary>Drops the loaded assets; a later Load reads the file again.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AssetFiles.ClearCache();
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void ClearCache()
        {
            AssetFiles.ClearCache();
        }
    }
}

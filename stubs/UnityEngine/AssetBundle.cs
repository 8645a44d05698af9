// Stand-in for Unity's AssetBundle (a bundle is the folder AssetBundles/<bundle>/ under EngineHost.ContentRoot).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        /// <summary>Loaded bundles by full folder path (a bundle cannot be loaded twice, as in Unity).</summary>
        private static readonly Dictionary<string, AssetBundle> s_Loaded = new Dictionary<string, AssetBundle>(StringComparer.Ordinal);

        private readonly string m_Folder;
        /// <summary>Relative paths of the bundle's files, with '/' and sorted.</summary>
        private readonly List<string> m_Files = new List<string>();

        private AssetBundle(string folder)
        {
            m_Folder = folder;
            name = Path.GetFileName(folder);
            foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                m_Files.Add(Path.GetRelativePath(folder, f).Replace('\\', '/'));
            }
            m_Files.Sort(StringComparer.Ordinal);
        }

        /// <summary>
        /// Opens a bundle: the path may be the bundle's folder itself, or any path whose last part (extension optional)
        /// names a folder under ContentRoot/AssetBundles. Null (and an error) when there is none or it is already loaded.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string folder = FindFolder(path);
            if (folder == null)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (s_Loaded.ContainsKey(folder))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            AssetBundle bundle = new AssetBundle(folder);
            s_Loaded[folder] = bundle;
            return bundle;
        }

        private static string FindFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // An existing directory is opened as the bundle itself, and any other path is matched
            // only by its last name against the folders under ContentRoot/AssetBundles; Unity's
            // LoadFromFile instead reads the single archive file at the given path.
            if (Directory.Exists(path))
            {
                return Path.GetFullPath(path);
            }
            string root = Path.Combine(EngineHost.ContentRoot, "AssetBundles");
            string last = Path.GetFileName(path.Replace('\\', '/').TrimEnd('/'));
            foreach (string candidate in new[] { last, Path.GetFileNameWithoutExtension(last) })
            {
                if (candidate.Length == 0 || !Directory.Exists(root))
                {
                    continue;
                }
                foreach (string d in Directory.GetDirectories(root))
                {
                    if (string.Equals(Path.GetFileName(d), candidate, StringComparison.OrdinalIgnoreCase))
                    {
                        return Path.GetFullPath(d);
                    }
                }
            }
            return null;
        }

        /// <summary>The file an asset name points at: compared ignoring case, with or without extension and folder prefix.</summary>
        private string FindFile(string assetName, Type type)
        {
            if (m_Destroyed || string.IsNullOrEmpty(assetName))
            {
                return null;
            }
            string wanted = AssetFiles.Strip(assetName);
            if (wanted.StartsWith("assets/"))
            {
                wanted = wanted.Substring("assets/".Length);
            }
            string fallback = null;
            foreach (string rel in m_Files)
            {
                string stripped = AssetFiles.Strip(rel);
                string file = Path.Combine(m_Folder, rel);
                if (!AssetFiles.Suits(file, type))
                {
                    continue;
                }
                if (stripped == wanted || AssetFiles.Strip(Path.GetFileName(rel)) == wanted)
                {
                    return file;
                }
                if (fallback == null && (stripped.EndsWith("/" + wanted) || wanted.EndsWith("/" + stripped)))
                {
                    fallback = file;
                }
            }
            return fallback;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            string file = FindFile(name, type);
            return file == null ? null : AssetFiles.AsType(AssetFiles.Load(file, type), type);
        }

        public Object[] LoadAllAssets()
        {
            List<Object> result = new List<Object>();
            foreach (string rel in m_Files)
            {
                Object asset = AssetFiles.Load(Path.Combine(m_Folder, rel), typeof(Object));
                if (asset != null)
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        public bool Contains(string name)
        {
            return FindFile(name, typeof(Object)) != null;
        }

        /// <summary>The bundle's files as lower-case paths inside it ("ui/loginwindow.prefab", "main.lua").</summary>
        public string[] GetAllAssetNames()
        {
            List<string> names = new List<string>();
            foreach (string rel in m_Files)
            {
                string n = rel.ToLowerInvariant();
                // These names are relative to the bundle folder and lower-cased, so they lack the
                // "assets/" project prefix that Unity's GetAllAssetNames puts on each name.
                names.Add(n.EndsWith(AssetFiles.PrefabExtension) ? n.Substring(0, n.Length - ".json".Length) : n);
            }
            return names.ToArray();
        }

        /// <summary>Closes the bundle; with true, the assets taken from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(m_Folder);
            if (unloadAllLoadedObjects)
            {
                foreach (string rel in m_Files)
                {
                    AssetFiles.Forget(Path.Combine(m_Folder, rel));
                }
            }
            m_Destroyed = true;
        }

        internal static void UnloadAllBundles()
        {
            foreach (AssetBundle b in s_Loaded.Values)
            {
                b.m_Destroyed = true;
            }
            s_Loaded.Clear();
        }
    }
}

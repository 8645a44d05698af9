// Part of the engine host stand-in: finds asset files (case-insensitively) and turns them into assets: prefab templates, TextAssets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class AssetFiles
    {
        internal const string PrefabExtension = ".prefab.json";
        internal static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".lua", ".csv" };
        /// <summary>Extensions an asset name may carry or leave out ("Main", "Main.lua", "Main.lua.txt" name the same asset).</summary>
        private static readonly string[] StrippedExtensions = { ".json", ".prefab", ".txt", ".bytes", ".lua", ".csv" };

        /// <summary>Cache of assets built from files, by full path.</summary>
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        /// <summary>Destroys the asset built from this file, if any (AssetBundle.Unload(true)).</summary>
        internal static void Forget(string file)
        {
            string full = Path.GetFullPath(file);
            Object asset;
            if (s_Cache.TryGetValue(full, out asset))
            {
                asset.m_Destroyed = true;
                s_Cache.Remove(full);
            }
        }

        internal static bool WantsPrefab(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        internal static bool WantsText(Type type)
        {
            return type == typeof(TextAsset);
        }

        internal static bool IsPrefabFile(string file)
        {
            return file.EndsWith(PrefabExtension, StringComparison.OrdinalIgnoreCase);
        }

        internal static bool IsTextFile(string file)
        {
            foreach (string ext in TextExtensions)
            {
                if (file.EndsWith(ext, StringComparison.OrdinalIgnoreCase) && !IsPrefabFile(file))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Whether a file of this kind can give an asset of the asked type.</summary>
        internal static bool Suits(string file, Type type)
        {
            if (WantsPrefab(type))
            {
                return IsPrefabFile(file);
            }
            if (WantsText(type))
            {
                return IsTextFile(file);
            }
            return type == typeof(Object) || (!IsPrefabFile(file) && !IsTextFile(file));
        }

        /// <summary>Lower-case name with every known asset extension taken off.</summary>
        internal static string Strip(string name)
        {
            string s = name.Replace('\\', '/').ToLowerInvariant();
            bool again = true;
            while (again)
            {
                again = false;
                foreach (string ext in StrippedExtensions)
                {
                    if (s.EndsWith(ext) && s.Length > ext.Length)
                    {
                        s = s.Substring(0, s.Length - ext.Length);
                        again = true;
                    }
                }
            }
            return s;
        }

        /// <summary>The file under the folder at this relative path (extension left out), folders and name matched ignoring case.</summary>
        internal static string Locate(string folder, string relativePath, Type type)
        {
            if (!Directory.Exists(folder) || string.IsNullOrEmpty(relativePath))
            {
                return null;
            }
            string[] parts = relativePath.Replace('\\', '/').Trim('/').Split('/');
            string dir = folder;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string next = Path.Combine(dir, parts[i]);
                if (!Directory.Exists(next))
                {
                    next = null;
                    foreach (string d in Directory.GetDirectories(dir))
                    {
                        if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase))
                        {
                            next = d;
                            break;
                        }
                    }
                    if (next == null)
                    {
                        return null;
                    }
                }
                dir = next;
            }
            string wanted = Strip(parts[parts.Length - 1]);
            List<string> matches = new List<string>();
            foreach (string f in Directory.GetFiles(dir))
            {
                if (Strip(Path.GetFileName(f)) == wanted && Suits(f, type))
                {
                    matches.Add(f);
                }
            }
            if (matches.Count == 0)
            {
                return null;
            }
            matches.Sort(StringComparer.Ordinal);
            foreach (string f in matches)
            {
                if (IsPrefabFile(f))
                {
                    return f;
                }
            }
            return matches[0];
        }

        /// <summary>The asset a file holds (built once, then cached): a prefab template, a TextAsset, or an empty asset of the asked type.</summary>
        internal static Object Load(string file, Type type)
        {
            string full = Path.GetFullPath(file);
            Object asset;
            if (s_Cache.TryGetValue(full, out asset) && asset)
            {
                return asset;
            }
            if (IsPrefabFile(full))
            {
                // Prefabs are read here from JSON text files, while Unity loads them from its own
                // serialized asset data.
                asset = PrefabReader.Build(full, template => s_Cache[full] = template);
            }
            else if (IsTextFile(full))
            {
                asset = new TextAsset(Path.GetFileNameWithoutExtension(full), File.ReadAllBytes(full));
            }
            else
            {
                // Any other file gives a new instance of the asked type with only its name set and
                // none of the file's contents, while Unity loads the asset's data, such as a
                // texture's pixels.
                asset = CreatePlain(type == typeof(Object) ? null : type);
                if (asset == null)
                {
                    return null;
                }
                asset.name = Path.GetFileNameWithoutExtension(full);
            }
            s_Cache[full] = asset;
            return asset;
        }

        private static Object CreatePlain(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        /// <summary>What Resources.Load / AssetBundle.LoadAsset give for a wanted type: the asset, or a component of the prefab's root.</summary>
        internal static Object AsType(Object asset, Type type)
        {
            if (asset == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }
    }
}

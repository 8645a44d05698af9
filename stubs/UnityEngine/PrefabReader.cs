// Part of the engine host stand-in: builds a prefab template from its JSON file with reflection, the way Unity deserializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    /// <summary>
    /// A prefab file is one JSON object per GameObject:
    /// {"name", "active", "tag", "layer", "position": [x,y,z], "scale": [x,y,z],
    ///  "components": [{"type": "UILabel", "fields": {"text": "Hi", "target": {"ref": "child/path"}, "item": {"prefab": "Resources/path"}}}],
    ///  "children": [ ... ]}.
    /// </summary>
    internal static class PrefabReader
    {
        private sealed class Context
        {
            public string File;
            public GameObject Root;
        }

        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>Builds the template; onCreated sees it before its fields are set, so a prefab may name itself.</summary>
        internal static GameObject Build(string file, Action<GameObject> onCreated)
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(file));
            List<KeyValuePair<Component, JsonData>> pending = new List<KeyValuePair<Component, JsonData>>();
            Context ctx = new Context { File = file };
            ctx.Root = BuildNode(json, null, pending, ctx);
            onCreated(ctx.Root);
            foreach (KeyValuePair<Component, JsonData> p in pending)
            {
                SetFields(p.Key, p.Value, ctx);
            }
            return ctx.Root;
        }

        private static GameObject BuildNode(JsonData node, Transform parent, List<KeyValuePair<Component, JsonData>> pending, Context ctx)
        {
            string name = Has(node, "name") ? (string)node["name"] : Path.GetFileName(ctx.File).Replace(AssetFiles.PrefabExtension, "");
            GameObject go = new GameObject(name, true);
            if (Has(node, "active"))
            {
                go.m_ActiveSelf = (bool)node["active"];
            }
            if (Has(node, "tag"))
            {
                go.tag = (string)node["tag"];
            }
            if (Has(node, "layer"))
            {
                go.layer = (int)node["layer"];
            }
            if ((object)parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            if (Has(node, "position"))
            {
                go.m_Transform.localPosition = (Vector3)Convert(node["position"], typeof(Vector3), ctx);
            }
            if (Has(node, "scale"))
            {
                go.m_Transform.localScale = (Vector3)Convert(node["scale"], typeof(Vector3), ctx);
            }
            if (Has(node, "components"))
            {
                foreach (JsonData entry in Items(node["components"]))
                {
                    string typeName = (string)entry["type"];
                    Type type = ResolveType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("Prefab " + ctx.File + ": no component type '" + typeName + "' (object " + name + ")");
                        continue;
                    }
                    Component c = type == typeof(Transform) ? go.m_Transform : go.AddComponentRaw(type);
                    if (Has(entry, "fields"))
                    {
                        pending.Add(new KeyValuePair<Component, JsonData>(c, entry["fields"]));
                    }
                }
            }
            if (Has(node, "children"))
            {
                foreach (JsonData child in Items(node["children"]))
                {
                    BuildNode(child, go.m_Transform, pending, ctx);
                }
            }
            return go;
        }

        private static bool Has(JsonData node, string key)
        {
            return node.IsObject && node.ContainsKey(key) && node[key] != null;
        }

        private static IEnumerable<JsonData> Items(JsonData array)
        {
            for (int i = 0; i < array.Count; i++)
            {
                yield return array[i];
            }
        }

        /// <summary>Sets serialized fields (or, failing that, a public settable property of that name).</summary>
        private static void SetFields(object target, JsonData fields, Context ctx)
        {
            Type type = target.GetType();
            foreach (string key in fields.Keys)
            {
                try
                {
                    FieldInfo f = Serialization.Field(type, key);
                    // A public field of a struct is set even when the serialized-field lookup
                    // finds none. Unity's serializer would leave such a field at its default.
                    if (f == null && type.IsValueType)
                    {
                        f = type.GetField(key, BindingFlags.Instance | BindingFlags.Public);
                    }
                    if (f != null)
                    {
                        f.SetValue(target, Convert(fields[key], f.FieldType, ctx));
                        continue;
                    }
                    // Unity's serializer never sets properties. This reader also fills a public
                    // settable property when no serialized field has the key.
                    PropertyInfo p = type.GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
                    if (p != null && p.CanWrite)
                    {
                        p.SetValue(target, Convert(fields[key], p.PropertyType, ctx));
                        continue;
                    }
                    // Unity quietly ignores serialized data that has no matching field. Here every
                    // such key is logged as an error, and the remaining keys are still applied.
                    Debug.LogError("Prefab " + ctx.File + ": " + type.Name + " has no serialized field '" + key + "'");
                }
                catch (Exception e)
                {
                    Debug.LogError("Prefab " + ctx.File + ": " + type.Name + "." + key + ": " + (e.InnerException ?? e).Message);
                }
            }
        }

        private static object Convert(JsonData v, Type t, Context ctx)
        {
            Type underlying = Nullable.GetUnderlyingType(t);
            if (v == null)
            {
                return t.IsValueType && underlying == null ? Activator.CreateInstance(t) : null;
            }
            // Unity does not serialize Nullable fields. Here such a field is filled from a value
            // of its underlying type, and an absent value leaves it null.
            if (underlying != null)
            {
                return Convert(v, underlying, ctx);
            }
            if (v.IsObject && v.ContainsKey("ref"))
            {
                return Reference((string)v["ref"], t, ctx);
            }
            if (v.IsObject && v.ContainsKey("prefab"))
            {
                return Asset((string)v["prefab"], t);
            }
            if (t == typeof(string))
            {
                return v.IsString ? (string)v : Scalar(v).ToString();
            }
            if (t == typeof(object))
            {
                return Scalar(v);
            }
            if (t.IsEnum)
            {
                return v.IsString ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, Scalar(v));
            }
            if (t == typeof(bool))
            {
                object s = Scalar(v);
                return s is string ? bool.Parse((string)s) : System.Convert.ToBoolean(s, CultureInfo.InvariantCulture);
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                return System.Convert.ChangeType(Scalar(v), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                Type element = t.GetElementType();
                Array array = Array.CreateInstance(element, v.Count);
                for (int i = 0; i < v.Count; i++)
                {
                    array.SetValue(Convert(v[i], element, ctx), i);
                }
                return array;
            }
            if (Serialization.IsList(t))
            {
                Type element = t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(t);
                for (int i = 0; i < v.Count; i++)
                {
                    list.Add(Convert(v[i], element, ctx));
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                throw new FormatException("a " + t.Name + " is given as {\"ref\": path} or {\"prefab\": path}");
            }
            if (v.IsArray && t.IsValueType)
            {
                return FromNumbers(v, t);
            }
            if (v.IsObject)
            {
                object instance = Serialization.New(t);
                SetFields(instance, v, ctx);
                return instance;
            }
            return Implicit(Scalar(v), t);
        }

        /// <summary>The JSON scalar as int, long, double, bool or string.</summary>
        private static object Scalar(JsonData v)
        {
            if (v.IsInt)
            {
                return (int)v;
            }
            if (v.IsLong)
            {
                return (long)v;
            }
            if (v.IsDouble)
            {
                return (double)v;
            }
            if (v.IsBoolean)
            {
                return (bool)v;
            }
            if (v.IsString)
            {
                return (string)v;
            }
            throw new FormatException("expected a single value, got " + v.ToJson());
        }

        /// <summary>A struct such as Vector3 or Color from [x, y, z(, w)] through its constructor of that many numbers.</summary>
        private static object FromNumbers(JsonData v, Type t)
        {
            foreach (ConstructorInfo ctor in t.GetConstructors())
            {
                ParameterInfo[] ps = ctor.GetParameters();
                if (ps.Length != v.Count)
                {
                    continue;
                }
                object[] args = new object[ps.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                {
                    ok = ps[i].ParameterType.IsPrimitive;
                    if (ok)
                    {
                        args[i] = System.Convert.ChangeType(Scalar(v[i]), ps[i].ParameterType, CultureInfo.InvariantCulture);
                    }
                }
                if (ok)
                {
                    return ctor.Invoke(args);
                }
            }
            throw new FormatException("no " + t.Name + " from " + v.Count + " numbers");
        }

        /// <summary>A type with an implicit conversion from a number or string (e.g. an obscured int).</summary>
        private static object Implicit(object scalar, Type t)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name != "op_Implicit" || m.ReturnType != t)
                {
                    continue;
                }
                Type p = m.GetParameters()[0].ParameterType;
                if (p.IsPrimitive || p == typeof(string) || p == typeof(decimal))
                {
                    object arg = p == typeof(string) ? scalar.ToString() : System.Convert.ChangeType(scalar, p, CultureInfo.InvariantCulture);
                    return m.Invoke(null, new[] { arg });
                }
            }
            throw new FormatException("cannot make a " + t.Name + " from " + scalar);
        }

        /// <summary>An object or component of the prefab at a path below its root ("" is the root itself).</summary>
        private static object Reference(string path, Type t, Context ctx)
        {
            Transform found = string.IsNullOrEmpty(path) ? ctx.Root.m_Transform : ctx.Root.m_Transform.Find(path);
            if (found == null)
            {
                throw new FormatException("no child '" + path + "'");
            }
            return ObjectOfType(found.gameObject, t, path);
        }

        /// <summary>Another asset: "Resources/x/y", "AssetBundles/bundle/name" or any path under ContentRoot, extension left out.</summary>
        private static object Asset(string path, Type t)
        {
            Type wanted = typeof(Object).IsAssignableFrom(t) ? t : typeof(Object);
            string p = path.Replace('\\', '/').Trim('/');
            string file;
            const string resources = "Resources/";
            if (p.StartsWith(resources, StringComparison.OrdinalIgnoreCase))
            {
                file = AssetFiles.Locate(Path.Combine(EngineHost.ContentRoot, "Resources"), p.Substring(resources.Length), wanted);
            }
            else
            {
                file = AssetFiles.Locate(EngineHost.ContentRoot, p, wanted);
            }
            if (file == null)
            {
                throw new FormatException("no asset '" + path + "'");
            }
            return AssetFiles.AsType(AssetFiles.Load(file, wanted), wanted);
        }

        private static object ObjectOfType(GameObject go, Type t, string path)
        {
            if (t.IsAssignableFrom(typeof(GameObject)))
            {
                return go;
            }
            Component c = go.GetComponent(t);
            if (c == null)
            {
                throw new FormatException("no " + t.Name + " on '" + path + "'");
            }
            return c;
        }

        /// <summary>A component type by full or simple name, from the game's assembly first, then the stand-ins.</summary>
        internal static Type ResolveType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t))
            {
                return t;
            }
            try
            {
                Assembly.Load("Assembly-CSharp");
            }
            catch (Exception)
            {
            }
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            assemblies.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
            foreach (Assembly asm in assemblies)
            {
                t = asm.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    s_Types[name] = t;
                    return t;
                }
            }
            foreach (Assembly asm in assemblies)
            {
                if (Rank(asm) > 1)
                {
                    break;
                }
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type candidate in types)
                {
                    if (candidate != null && candidate.Name == name && typeof(Component).IsAssignableFrom(candidate))
                    {
                        s_Types[name] = candidate;
                        return candidate;
                    }
                }
            }
            return null;
        }

        private static int Rank(Assembly a)
        {
            string n = a.GetName().Name;
            return n == "Assembly-CSharp" ? 0 : n == "Stubs" ? 1 : 2;
        }
    }
}

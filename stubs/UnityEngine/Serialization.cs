// Part of the engine host stand-in: Unity's rules for which fields of a script or [Serializable] class are serialized.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Public fields and [SerializeField] non-public ones (inherited included), not static, readonly or [NonSerialized], of a serializable type.</summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (IsSerializableType(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            s_Fields[type] = fields;
            return fields;
        }

        internal static FieldInfo Field(Type type, string name)
        {
            foreach (FieldInfo f in Fields(type))
            {
                if (f.Name == name)
                {
                    return f;
                }
            }
            return null;
        }

        internal static bool IsSerializableType(Type t)
        {
            // Here any struct counts as serializable. Unity requires the [Serializable] attribute
            // on a custom struct.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // This recursion accepts jagged arrays, and the list case below accepts lists of
                // lists. Unity's serializer handles neither.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            return IsSerializableClass(t);
        }

        internal static bool IsSerializableClass(Type t)
        {
            bool system = t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
            return t.IsClass && !t.IsAbstract && !system && !t.ContainsGenericParameters && (t.Attributes & TypeAttributes.Serializable) != 0
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(System.Collections.IDictionary).IsAssignableFrom(t);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }
}

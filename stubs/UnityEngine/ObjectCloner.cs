// Part of the engine host stand-in: Object.Instantiate — clones a GameObject tree with its components' serialized field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? component.m_GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneNodes(source, map);
            clone.name = source.name + "(Clone)";
            Transform ct = clone.m_Transform;
            Transform st = source.m_Transform;
            if ((object)parent != null)
            {
                ct.localPosition = st.localPosition;
                ct.localRotation = st.localRotation;
                ct.localScale = st.localScale;
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
            }
            else
            {
                ct.localPosition = st.position;
                ct.localRotation = st.rotation;
                ct.localScale = st.localScale;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                }
            }
            if (clone.activeInHierarchy)
            {
                EngineHost.ActivateTree(clone);
            }
            return go != null ? clone : map[component];
        }

        /// <summary>New scene objects mirroring the tree (names, active flags, tags, layers, local transforms, component types).</summary>
        private static GameObject CloneNodes(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            Transform st = source.m_Transform;
            Transform ct = clone.m_Transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[source] = clone;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                Component copy = c is Transform ? ct : clone.AddComponentRaw(c.GetType());
                if (c is Behaviour)
                {
                    ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject childClone = CloneNodes(child.m_GameObject, map);
                childClone.m_Transform.m_Parent = ct;
                ct.m_Children.Add(childClone.m_Transform);
            }
            return clone;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(type))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        /// <summary>
        /// The value as Unity's clone has it: references into the cloned tree point at the clones, other objects stay shared,
        /// arrays, lists and [Serializable] classes are copied.
        /// </summary>
        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A null stays null here. Unity's clone turns a null array, list or [Serializable]
            // class field into an empty array, list or new instance.
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type actual = value.GetType();
            if (actual.IsValueType || actual == typeof(string) || depth > 10)
            {
                return value;
            }
            if (actual.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(actual.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), actual.GetElementType(), map, depth + 1), i);
                }
                return copy;
            }
            if (Serialization.IsList(actual))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(actual);
                Type element = actual.GetGenericArguments()[0];
                foreach (object item in source)
                {
                    copy.Add(CopyValue(item, element, map, depth + 1));
                }
                return copy;
            }
            if (Serialization.IsSerializableClass(actual))
            {
                object copy = Serialization.New(actual);
                CopyFields(value, copy, actual, map, depth + 1);
                return copy;
            }
            // Other references, such as dictionaries, are shared with the original here. Unity
            // does not serialize them, so its clone keeps whatever the new component's own
            // initializers give.
            return value;
        }
    }
}

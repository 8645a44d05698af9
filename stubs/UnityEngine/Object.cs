// Stand-in for Unity's Object (engine host object model: names, clone, destroy, null semantics of destroyed objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;

        private string m_Name = "";
        internal bool m_Destroyed;
        internal int m_InstanceId = ++s_NextId;

        /// <summary>The object whose name this one shows (a component shows its GameObject's).</summary>
        internal virtual Object NameOwner { get { return this; } }

        public string name
        {
            get { return NameOwner.m_Name; }
            set { NameOwner.m_Name = value ?? ""; }
        }

        /// <summary>A field-by-field copy with its own identity (Instantiate of an asset that is not a GameObject).</summary>
        internal Object ShallowCopy()
        {
            // MemberwiseClone copies every field, non-serialized ones included, and the copy
            // shares any referenced arrays and lists. Unity's Instantiate of such an asset copies
            // only serialized fields and gives the copy lists of its own.
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = ++s_NextId;
            copy.m_Destroyed = false;
            return copy;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return Same(this, o);
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        private static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if ((object)a == null || (object)b == null)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Same(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Same(a, b);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.m_Destroyed;
        }

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCloner.Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent);
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                EngineHost.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                EngineHost.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go)
            {
                go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }

        /// <summary>Scene objects on active GameObjects (and their components) of the type; prefab templates are not found.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        result.Add(c);
                    }
                }
            }
            return result.ToArray();
        }
    }
}

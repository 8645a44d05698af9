// Stand-in for Unity's GameObject (engine host object model: components, activation, lookup by name and tag).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>Part of a loaded prefab: kept out of the scene, gets no messages.</summary>
        internal readonly bool m_Template;
        internal bool m_DontDestroyOnLoad;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_Template = template;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!template)
            {
                EngineHost.Register(this);
            }
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored in this stub, even a tag that is not defined, unlike Unity,
            // which throws for an undefined tag; a null value becomes "Untagged".
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is kept in this stub, unlike Unity, which accepts only layers 0 to 31 and logs
        /// an error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        /// <summary>Active itself and under active parents; prefab templates never are.</summary>
        public bool activeInHierarchy { get { return !m_Template && !m_Destroyed && ActiveInTree; } }

        /// <summary>Active within its own tree, ignoring whether it sits in the scene or in a template.</summary>
        internal bool ActiveInTree
        {
            get
            {
                Transform p = m_Transform.m_Parent;
                return m_ActiveSelf && ((object)p == null || p.m_GameObject.ActiveInTree);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (now && !was)
            {
                EngineHost.ActivateTree(this);
            }
            else if (was && !now)
            {
                EngineHost.DeactivateTree(this);
            }
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined simply gives false in this stub, where Unity logs an
            // error.
            return m_Tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component (and those it requires); on an active object its Awake and OnEnable run now.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentSilent(componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy)
            {
                EngineHost.AwakeAndEnable(mb);
            }
            return c;
        }

        /// <summary>Adds the component and those it requires, without calling any message.</summary>
        internal Component AddComponentSilent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent asking for invalid type " + componentType);
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            return AddComponentRaw(componentType);
        }

        /// <summary>Creates the component alone: no required components, no messages (prefab building and cloning).</summary>
        internal Component AddComponentRaw(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_Template)
            {
                EngineHost.Register(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            Collect(result);
            return result.ToArray();
        }

        private void Collect<T>(List<T> result)
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Depth-first over this object and its children; inactive ones only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.ActiveInTree)
            {
                return;
            }
            go.Collect(result);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CollectInChildren(child.m_GameObject, includeInactive, result);
            }
        }

        /// <summary>This object or the nearest active parent holding the component.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.ActiveInTree)
                {
                    continue;
                }
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method on every script of this object (disabled ones too, as Unity); nothing on an inactive object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = Messages.SendToObject(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        /// <summary>SendMessage to this object and every active child below it.</summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = Broadcast(this, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        private static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            bool received = Messages.SendToObject(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                received |= Broadcast(child.m_GameObject, methodName, parameter);
            }
            return received;
        }

        /// <summary>An active object by name, or by path ("a/b"; a leading '/' means from a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool fromRoot = name[0] == '/';
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.name != first || !go.activeInHierarchy || (fromRoot && (object)go.m_Transform.m_Parent != null))
                {
                    continue;
                }
                if (slash < 0)
                {
                    return go;
                }
                Transform found = go.m_Transform.Find(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }
    }
}

// The game's UI helpers: deep child lookup, argument tables, string building, clearing children.
using System.Collections;
using System.Text;
using UnityEngine;

namespace FensaVel.UI
{
    public static class MMUIHelper
    {
        /// <summary>
        /// The first descendant named childName, searched breadth first (children before
        /// grandchildren); null when there is none.
        /// </summary>
        public static Transform FindDeepChild(this Transform parent, string childName)
        {
            Queue queue = new Queue();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                Transform current = (Transform)queue.Dequeue();
                for (int i = 0; i < current.childCount; i++)
                {
                    Transform child = current.GetChild(i);
                    if (child.name == childName)
                    {
                        return child;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }

        public static Transform FindDeepChild(this GameObject parent, string childName)
        {
            return FindDeepChild(parent.transform, childName);
        }

        /// <summary>The component T on the descendant named childName; null when either is missing.</summary>
        public static T FindDeepChild<T>(this GameObject parent, string childName)
        {
            Transform child = FindDeepChild(parent.transform, childName);
            return child == null ? default(T) : child.GetComponent<T>();
        }

        public static T FindDeepChild<T>(this Transform parent, string childName)
        {
            Transform child = FindDeepChild(parent, childName);
            return child == null ? default(T) : child.GetComponent<T>();
        }

        /// <summary>A table from alternating key, value arguments: Hash("content", text, "action_yes", cb).</summary>
        public static Hashtable Hash(params object[] args)
        {
            Hashtable hash = new Hashtable(args.Length / 2);
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                hash[args[i]] = args[i + 1];
            }
            return hash;
        }

        public static string BuildString(params object[] args)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < args.Length; i++)
            {
                builder.Append(args[i]);
            }
            return builder.ToString();
        }

        public static void DestroyAllChildren(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Transform child = parent.GetChild(i);
                child.SetParent(null);
                Object.Destroy(child.gameObject);
            }
        }

        public static void DestroyAllChildren(GameObject parent)
        {
            DestroyAllChildren(parent.transform);
        }

        /// <summary>Seconds as hours:minutes:seconds, e.g. 3725 gives "01:02:05"; hours may pass 24.</summary>
        public static string GetStringTillHour(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }

        /// <summary>A large number in short form: 12345 gives "12.3K", 4560000 gives "4.56M".</summary>
        public static string GetSNDisplay(float value)
        {
            float abs = Mathf.Abs(value);
            if (abs >= 1e9f)
            {
                return (value / 1e9f).ToString("0.##") + "B";
            }
            if (abs >= 1e6f)
            {
                return (value / 1e6f).ToString("0.##") + "M";
            }
            if (abs >= 1e4f)
            {
                return (value / 1e3f).ToString("0.#") + "K";
            }
            return value.ToString("0");
        }

        /// <summary>Puts the object and all its descendants on the given layer.</summary>
        public static void SetLayer(GameObject go, int layer)
        {
            go.layer = layer;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                SetLayer(go.transform.GetChild(i).gameObject, layer);
            }
        }
    }
}

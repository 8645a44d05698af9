// Part of the engine host stand-in: calls Unity messages (Awake, Update, SendMessage targets, ...) on scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The script's own method (public or private, most derived first) of that name taking argCount parameters.</summary>
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (s_Cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Cache[key] = found;
            return found;
        }

        /// <summary>Calls a parameterless message if the script has it; an exception is logged and swallowed, as in Unity.</summary>
        internal static object Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            return m == null ? null : Run(m, target, null);
        }

        /// <summary>Calls the one-argument form of the message when the value fits it, else the parameterless form.</summary>
        internal static bool Call(MonoBehaviour target, string name, object value, out object result)
        {
            result = null;
            MethodInfo m = Find(target.GetType(), name, 1);
            if (m != null && Fits(m.GetParameters()[0].ParameterType, value))
            {
                result = Run(m, target, new[] { value });
                return true;
            }
            m = Find(target.GetType(), name, 0);
            if (m != null)
            {
                result = Run(m, target, null);
                return true;
            }
            return false;
        }

        private static bool Fits(Type parameterType, object value)
        {
            if (value == null)
            {
                return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
            }
            return parameterType.IsInstanceOfType(value);
        }

        private static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return null;
        }

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>SendMessage: every script on the object that has the method gets it.</summary>
        internal static bool SendToObject(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                object ignored;
                received |= Call(mb, name, value, out ignored);
            }
            return received;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour target, string name, object value)
        {
            object result = null;
            bool found;
            MethodInfo m = value == null ? Find(target.GetType(), name, 0) : null;
            if (m != null)
            {
                result = Run(m, target, null);
                found = true;
            }
            else
            {
                found = Call(target, name, value, out result);
            }
            if (!found)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return result as IEnumerator;
        }
    }
}

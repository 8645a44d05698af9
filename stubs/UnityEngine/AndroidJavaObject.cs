// Stand-in for Unity's AndroidJavaObject (a Java object on the device; no device exists, so calls are recorded and answer default values,
// except those on the app's activity, which the channel build's activity stand-in answers when one is set).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static readonly List<string> s_Calls = new List<string>();

        /// <summary>Every call made into Java, oldest first: "Class.method(arg, ...)", or "Class.field" for a static field read.</summary>
        public static IReadOnlyList<string> RecordedCalls
        {
            get
            {
                lock (s_Calls)
                {
                    return s_Calls.ToArray();
                }
            }
        }

        /// <summary>The Java side of UnityPlayer.currentActivity (the channel SDK build's own activity): gets every call made on it and gives its answer; null answers nothing.</summary>
        public static Func<string, object[], object> CurrentActivity;

        private const string ActivityName = "com.unity3d.player.UnityPlayer.currentActivity";

        private readonly string m_ClassName;

        /// <summary>A handle to something that exists on the Java side (a class, or an object a call handed back).</summary>
        protected AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        private void Record(string member, object[] args)
        {
            string text = m_ClassName + "." + member + (args == null ? string.Empty : "(" + string.Join(", ", args) + ")");
            lock (s_Calls)
            {
                s_Calls.Add(text);
            }
        }

        /// <summary>An object-typed answer is a plain object of the asked class; anything else is its default.</summary>
        private T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + member);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args ?? new object[0]);
            Activity(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args ?? new object[0]);
            object answer = Activity(methodName, args);
            return answer is T ? (T)answer : Answer<T>(methodName);
        }

        private object Activity(string methodName, object[] args)
        {
            Func<string, object[], object> activity = CurrentActivity;
            return m_ClassName == ActivityName && activity != null ? activity(methodName, args ?? new object[0]) : null;
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            return Answer<T>(fieldName);
        }

        public void Dispose()
        {
        }
    }
}

// Stand-in for Unity's AndroidJavaObject (a Java object on the device; no device exists, so calls are recorded and answer default values).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static readonly List<string> s_Calls = new List<string>();

        /// <summary>Every call made into Java, oldest first: "Class.member(arg, ...)".</summary>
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

        protected readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Record("<init>", args);
        }

        /// <summary>A handle to something that already exists on the Java side (a class, or an object a call handed back).</summary>
        protected AndroidJavaObject(string className, bool existing)
        {
            m_ClassName = className;
        }

        protected void Record(string member, object[] args)
        {
            string text = m_ClassName + "." + member + "(" + (args == null ? string.Empty : string.Join(", ", args)) + ")";
            lock (s_Calls)
            {
                s_Calls.Add(text);
            }
        }

        /// <summary>An object-typed answer is a plain object of the asked class; anything else is its default.</summary>
        protected T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + member, true);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer<T>(methodName);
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

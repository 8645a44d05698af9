// Stand-in for Unity's MonoBehaviour (script component: engine messages, coroutines, Invoke timers).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the coroutine method of this script by name (it may take one argument).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.CallForEnumerator(this, methodName, value);
            if (routine == null)
            {
                return null;
            }
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.StopCoroutines(this, c => c.m_Root == routine);
        }

        /// <summary>Stops the coroutines started by this method name (only those started with the string form, as in Unity).</summary>
        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutines(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineHost.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineHost.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineHost.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}

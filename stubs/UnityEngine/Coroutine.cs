// Stand-in for Unity's Coroutine (a running IEnumerator of a MonoBehaviour, stepped by the engine frame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        /// <summary>Nested IEnumerators run inline on top of the one that yielded them.</summary>
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_ResumeTime;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Root = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }
    }
}

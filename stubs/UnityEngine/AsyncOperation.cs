// Stand-in for Unity's AsyncOperation (progress of a scene load or other background engine work).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone { get { return m_IsDone; } }

        public float progress { get { return m_Progress; } }

        /// <summary>When false, a scene load stops at progress 0.9 and does not switch scenes.</summary>
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
        }
    }
}

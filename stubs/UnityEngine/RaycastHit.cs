// Stand-in for Unity's RaycastHit (what a physics ray struck).
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }
}

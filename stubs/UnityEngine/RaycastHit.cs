// Stand-in for Unity's RaycastHit (what a physics ray struck).
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
    }
}

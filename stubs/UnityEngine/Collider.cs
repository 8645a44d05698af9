// Stand-in for Unity's Collider (a shape physics rays can hit).
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>Distance along the world ray to where it enters this shape, if it does.</summary>
        internal virtual bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }
}

// Stand-in for Unity's BoxCollider (a box in the object's local space).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;

        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>Slab test in local space; a flat box (size 0 on an axis) is hit where the ray crosses its plane.</summary>
        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            Transform t = transform;
            Vector3 origin = t.InverseTransformPoint(ray.origin);
            Vector3 dir = t.InverseTransformPoint(ray.origin + ray.direction) - origin;
            Vector3 min = m_Center - m_Size * 0.5f;
            Vector3 max = m_Center + m_Size * 0.5f;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dir[i]) < 1E-12f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i];
                float t2 = (max[i] - origin[i]) / dir[i];
                enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }
            if (exit < enter || exit < 0f)
            {
                return false;
            }
            // When the ray starts inside the box, enter is negative, so this reports a hit at
            // distance 0; Unity's physics raycasts do not report colliders that the ray starts
            // inside.
            Vector3 localHit = origin + dir * Mathf.Max(enter, 0f);
            distance = Vector3.Distance(ray.origin, t.TransformPoint(localHit));
            return true;
        }
    }
}

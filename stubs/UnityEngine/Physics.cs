// Stand-in for Unity's Physics (ray casts against the colliders of active objects).
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>Layer 2 ("Ignore Raycast") is skipped, as by Unity's default layer mask.</summary>
        private const int IgnoreRaycastLayer = 2;

        /// <summary>The nearest enabled collider on an active object that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || collider.gameObject.layer == IgnoreRaycastLayer)
                {
                    continue;
                }
                float distance;
                if (collider.Intersect(ray, out distance) && (!found || distance < hitInfo.m_Distance))
                {
                    found = true;
                    hitInfo.m_Collider = collider;
                    hitInfo.m_Distance = distance;
                }
            }
            return found;
        }
    }
}

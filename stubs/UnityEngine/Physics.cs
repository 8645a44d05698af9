// Stand-in for Unity's Physics (ray casts against the colliders of active objects).
namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>The nearest enabled collider on an active object in the layer mask that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (collider.Intersect(ray, maxDistance, out distance) && (!found || distance < hitInfo.m_Distance))
                {
                    found = true;
                    hitInfo.m_Collider = collider;
                    hitInfo.m_Distance = distance;
                    hitInfo.m_Point = ray.GetPoint(distance);
                }
            }
            return found;
        }
    }
}

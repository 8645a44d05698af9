// Stand-in for Unity's Camera (projection math between the screen and the world; nothing is rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        private bool m_Orthographic;

        [SerializeField]
        private float m_OrthographicSize = 5f;

        [SerializeField]
        private float m_FieldOfView = 60f;

        [SerializeField]
        private float m_NearClipPlane = 0.3f;

        [SerializeField]
        private float m_FarClipPlane = 1000f;

        [SerializeField]
        private float m_Depth;

        [SerializeField]
        private int m_CullingMask = -1;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Half the view's width and height at distance 1 (perspective) or in world units (orthographic).</summary>
        private Vector2 HalfExtents()
        {
            float halfHeight = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        private static Vector2 ScreenToNormalized(Vector3 position)
        {
            return new Vector2(position.x / Screen.width * 2f - 1f, position.y / Screen.height * 2f - 1f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 n = ScreenToNormalized(position);
            Vector2 half = HalfExtents();
            Transform t = transform;
            if (m_Orthographic)
            {
                Vector3 local = new Vector3(n.x * half.x, n.y * half.y, m_NearClipPlane);
                return new Ray(t.position + t.rotation * local, t.rotation * Vector3.forward);
            }
            Vector3 dir = new Vector3(n.x * half.x, n.y * half.y, 1f);
            return new Ray(t.position + t.rotation * (dir * m_NearClipPlane), t.rotation * dir);
        }

        /// <summary>Screen x/y in pixels; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 n = ScreenToNormalized(position);
            Vector2 half = HalfExtents();
            float scale = m_Orthographic ? 1f : position.z;
            Vector3 local = new Vector3(n.x * half.x * scale, n.y * half.y * scale, position.z);
            Transform t = transform;
            return t.position + t.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 half = HalfExtents();
            float scale = m_Orthographic || local.z == 0f ? 1f : local.z;
            float nx = local.x / (half.x * scale);
            float ny = local.y / (half.y * scale);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }
    }
}

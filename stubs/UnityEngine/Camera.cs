// Stand-in for Unity's Camera (turns a screen point into a world ray; nothing is rendered).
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

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }

        /// <summary>
        /// The ray from the camera through a screen point (pixels, origin bottom-left) of the Screen:
        /// orthographic cameras cast parallel rays from the near plane, perspective ones fan out by the field of view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            float halfHeight = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3(nx * halfHeight * aspect, ny * halfHeight, 1f);
            Transform t = transform;
            if (m_Orthographic)
            {
                local.z = m_NearClipPlane;
                return new Ray(t.position + t.rotation * local, t.rotation * Vector3.forward);
            }
            return new Ray(t.position + t.rotation * (local * m_NearClipPlane), t.rotation * local);
        }

        /// <summary>The screen point (pixels, origin bottom-left; z the distance along the view) where a world point shows: the inverse of ScreenPointToRay.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfHeight = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float nx = local.x / (halfHeight * aspect);
            float ny = local.y / halfHeight;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }
    }
}

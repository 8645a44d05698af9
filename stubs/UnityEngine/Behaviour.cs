// Stand-in for Unity's Behaviour (a component that can be enabled and disabled).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Turning a MonoBehaviour on or off on an active object calls its OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null)
                {
                    EngineHost.RefreshEnabled(mb);
                }
            }
        }
    }
}

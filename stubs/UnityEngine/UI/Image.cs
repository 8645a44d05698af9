// Stand-in for Unity UI's Image (a uGUI picture; keeps its tint, nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}

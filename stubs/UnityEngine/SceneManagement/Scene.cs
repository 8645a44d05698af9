// Stand-in for Unity's Scene (the name of a loaded scene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name { get { return m_Name ?? ""; } }
    }
}

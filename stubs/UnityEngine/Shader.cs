// Stand-in for Unity's Shader (a named shader; nothing is rendered).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        /// <summary>One shader object per name, as Unity hands back the same shader on every Find.</summary>
        public static Shader Find(string name)
        {
            lock (s_Shaders)
            {
                Shader shader;
                if (!s_Shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    s_Shaders.Add(name, shader);
                }
                return shader;
            }
        }
    }
}

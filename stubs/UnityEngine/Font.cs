// Stand-in for Unity's Font (a dynamic font; keeps the characters asked to be rendered into its texture).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        private readonly HashSet<char> m_Requested = new HashSet<char>();

        public void RequestCharactersInTexture(string characters)
        {
            if (characters == null)
            {
                return;
            }
            foreach (char c in characters)
            {
                m_Requested.Add(c);
            }
        }

        /// <summary>True once the character has been requested into the font texture.</summary>
        public bool HasCharacter(char c)
        {
            return m_Requested.Contains(c);
        }
    }
}

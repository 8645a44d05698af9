// Stand-in for Unity's TextAsset (a text or binary file loaded from Resources or an asset bundle).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        /// <summary>The file's bytes decoded as UTF-8 (a leading byte-order mark is dropped).</summary>
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

        public override string ToString()
        {
            return text;
        }
    }
}

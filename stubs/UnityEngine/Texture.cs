// Stand-in for Unity's Texture (an image asset; only its size and name are kept, nothing is drawn).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}

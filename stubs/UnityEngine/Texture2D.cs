// Stand-in for Unity's Texture2D (a 2D image asset).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }
    }
}

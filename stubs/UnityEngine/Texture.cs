// Stand-in for Unity's Texture (an image asset; nothing is drawn, so only its name is kept).
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}

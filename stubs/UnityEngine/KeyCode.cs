// Stand-in for Unity's KeyCode (the keys the game asks about).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100,
        R = 114,
        U = 117
    }
}

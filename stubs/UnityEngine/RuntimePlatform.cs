// Stand-in for Unity's RuntimePlatform (the player here reports Android).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }
}

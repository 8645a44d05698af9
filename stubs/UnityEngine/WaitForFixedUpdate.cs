// Stand-in for Unity's WaitForFixedUpdate (a coroutine resumes at the next fixed step, here the next frame).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}

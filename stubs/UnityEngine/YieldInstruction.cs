// Stand-in for Unity's YieldInstruction (base of what a coroutine can wait on).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}

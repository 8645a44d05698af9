// Stand-in for Spine's TrackEntry: one animation playing on a track of an AnimationState.
namespace Spine
{
    internal class TrackEntry
    {
        public string AnimationName;
        public bool Loop;
        public float Time;
        public int CompletedLoops;
    }
}

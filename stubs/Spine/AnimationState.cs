// Stand-in for Spine's AnimationState: plays named animations on tracks over frames and reports each one's completion.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        /// <summary>
        /// There is no skeleton data here, so every animation lasts this long.
        /// </summary>
        internal const float AnimationDuration = 1f;

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Raised when an animation reaches its end: once for a single play, at every loop for a looping one.
        /// </summary>
        public event CompleteDelegate Complete;

        /// <summary>
        /// Replaces what the track plays with the named animation, from its start.
        /// </summary>
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = new TrackEntry { AnimationName = animationName, Loop = loop };
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null || (!entry.Loop && entry.CompletedLoops > 0))
                {
                    continue;
                }
                entry.Time += delta;
                int loops = (int)(entry.Time / AnimationDuration);
                if (!entry.Loop && loops > 1)
                {
                    loops = 1;
                }
                while (entry.CompletedLoops < loops && tracks[i] == entry)
                {
                    entry.CompletedLoops++;
                    Complete?.Invoke(this, i, entry.CompletedLoops);
                }
            }
        }
    }
}

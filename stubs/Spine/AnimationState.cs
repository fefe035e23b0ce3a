// Stand-in for the Spine runtime's animation state (namespace Spine; the skeletal-animation
// renderer is not rebuilt here): tracks hold the clip set by SetAnimation; every clip lasts a fixed
// 1 second; Complete fires when a clip ends: once for a non-looping clip (which then stops), at
// each loop end for a looping one. Time is advanced by the owning component's Update.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal bool loop;
        internal float time;
        internal float nextEnd = AnimationState.ClipLength;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        internal const float ClipLength = 1f;
        // Frames are a float 0.02 s each; 50 of them add up to a hair under 1 s.
        private const float Epsilon = 1e-4f;

        private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryDelegate Complete;

        /// <summary>Replaces what the track plays and starts the clip from its beginning.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return m_Tracks[trackIndex] = new TrackEntry { loop = loop };
        }

        /// <summary>Advances every track; handlers' exceptions propagate to the caller.</summary>
        internal void Update(float deltaTime)
        {
            foreach (int track in new List<int>(m_Tracks.Keys))
            {
                if (!m_Tracks.TryGetValue(track, out TrackEntry entry)) continue;
                entry.time += deltaTime;
                // Stops as soon as a handler set another clip on this track.
                while (m_Tracks.TryGetValue(track, out TrackEntry current) && current == entry
                       && entry.time + Epsilon >= entry.nextEnd)
                {
                    if (entry.loop) entry.nextEnd += ClipLength;
                    else m_Tracks.Remove(track);
                    Complete?.Invoke(entry);
                }
            }
        }
    }
}

// Stand-in for the Spine runtime's animation state (namespace Spine; the skeletal-animation
// renderer is not rebuilt here): tracks hold the clip set by SetAnimation; every clip lasts a fixed
// 1 second; Complete fires when a clip ends: once for a non-looping clip (which then stops), at
// each loop end for a looping one. Time is advanced by the owning component's Update.
namespace Spine
{
    public class Animation
    {
        public string Name { get; }

        internal Animation(string name) { Name = name; }

        public override string ToString() => Name;
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        /// <summary>Seconds played since SetAnimation.</summary>
        public float TrackTime { get; internal set; }

        // Time at which the clip next ends.
        internal float nextEnd = AnimationState.ClipLength;

        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        internal const float ClipLength = 1f;
        // Frames are a float 0.02 s each; 50 of them add up to a hair under 1 s.
        private const float Epsilon = 1e-4f;

        private readonly System.Collections.Generic.SortedDictionary<int, TrackEntry> m_Tracks =
            new System.Collections.Generic.SortedDictionary<int, TrackEntry>();

        public event TrackEntryDelegate Complete;

        /// <summary>Replaces what the track plays and starts the clip from its beginning.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Advances every track; handlers' exceptions propagate to the caller.</summary>
        internal void Update(float deltaTime)
        {
            foreach (int track in new System.Collections.Generic.List<int>(m_Tracks.Keys))
            {
                if (!m_Tracks.TryGetValue(track, out TrackEntry entry)) continue;
                entry.TrackTime += deltaTime;
                // Stops as soon as a handler set another clip on this track.
                while (m_Tracks.TryGetValue(track, out TrackEntry current) && current == entry
                       && entry.TrackTime + Epsilon >= entry.nextEnd)
                {
                    if (entry.Loop) entry.nextEnd += ClipLength;
                    else m_Tracks.Remove(track);
                    Complete?.Invoke(entry);
                }
            }
        }
    }
}

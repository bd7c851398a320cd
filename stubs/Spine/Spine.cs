// Stand-in for the Spine runtime's animation state and SkeletonAnimation (Spine, Spine.Unity): names only, no skeleton data. Not Spine's code.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public Animation(string name) { Name = name; }
    }

    public class ExposedList<T>
    {
        public T[] Items = new T[4];
        public int Count;

        internal void Put(int index, T item)
        {
            if (index >= Items.Length) System.Array.Resize(ref Items, index + 4);
            Items[index] = item;
            if (index >= Count) Count = index + 1;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public int TrackIndex { get; internal set; }
        public float Delay { get; internal set; }
    }

    public class AnimationState
    {
        sealed class Queued { internal TrackEntry entry; internal float waited; internal int since; }

        readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();
        readonly Dictionary<int, List<Queued>> queues = new Dictionary<int, List<Queued>>();
        public ExposedList<TrackEntry> Tracks => tracks;
        /// <summary>Stub-only: every animation that started, in order.</summary>
        public List<string> history = new List<string>();

        List<Queued> Queue(int track) => queues.TryGetValue(track, out var q) ? q : queues[track] = new List<Queued>();

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks.Items[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Queue(trackIndex).Clear();
            return Begin(new TrackEntry { Animation = new Animation(animationName), Loop = loop, TrackIndex = trackIndex });
        }

        // Queued after the current entry: it becomes current `delay` seconds later (the next frame at the soonest).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop, TrackIndex = trackIndex, Delay = delay };
            List<Queued> q = Queue(trackIndex);
            if (GetCurrent(trackIndex) == null && q.Count == 0) return Begin(entry);
            q.Add(new Queued { entry = entry, since = UnityEngine.Time.frameCount });
            return entry;
        }

        TrackEntry Begin(TrackEntry e)
        {
            tracks.Put(e.TrackIndex, e);
            history.Add(e.Animation.Name);
            return e;
        }

        public void Update(float delta)
        {
            int frame = UnityEngine.Time.frameCount;
            foreach (List<Queued> q in queues.Values)
            {
                if (q.Count == 0 || frame <= q[0].since) continue;
                q[0].waited += delta;
                // Unlike the Spine runtime, where a delay of zero or less counts from the end of
                // the previous entry's animation, this stub has no animation durations. A queued
                // entry starts once its own Delay has passed, counted from the frame after it
                // reached the head of its queue.
                if (q[0].waited + 1e-5f < q[0].entry.Delay) continue;
                Begin(q[0].entry);
                q.RemoveAt(0);
                if (q.Count > 0) { q[0].since = frame; q[0].waited = 0; }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();

        void Update() => state.Update(UnityEngine.Time.deltaTime);
    }
}

// Stand-in for the Spine runtime (Spine and Spine.Unity, Esoteric Software), not the real library: only what src/ calls. Nothing is drawn; every animation lasts one frame step.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>One animation playing on a track of an AnimationState.</summary>
    public class TrackEntry
    {
        public TrackEntry() { }
        internal TrackEntry(int trackIndex, bool loop, int startFrame)
        {
            TrackIndex = trackIndex; Loop = loop; this.startFrame = startFrame;
        }
        internal int startFrame;
        internal bool finished;
        public int TrackIndex { get; private set; }
        public bool Loop { get; }
        /// <summary>Seconds played since the entry was set (the setter moves it).</summary>
        public float TrackTime { get; set; }
    }

    /// <summary>The skeleton: nothing is drawn, so it keeps no pose.</summary>
    public class Skeleton
    {
        public void SetToSetupPose() { }
    }

    /// <summary>
    /// Plays animations on tracks. An animation set here plays for one frame step (Engine.OnUpdate)
    /// and then raises Complete with its entry; a looping one raises it again every step after, a
    /// non-looping one stays on its last pose. It advances only while its SkeletonGraphic (if any) is
    /// active and enabled.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        /// <summary>Every animation name set on this state, in order.</summary>
        public readonly List<string> Played = new List<string>();

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        readonly Behaviour owner;

        static readonly List<AnimationState> live = new List<AnimationState>();
        static AnimationState()
        {
            Engine.OnUpdate += UpdateAll;
            Engine.ResetHooks += () => live.Clear();
        }

        internal AnimationState(Behaviour owner) { this.owner = owner; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, loop, Time.frameCount);
            tracks[trackIndex] = entry;
            Played.Add(animationName);
            if (!live.Contains(this)) live.Add(this);
            return entry;
        }
        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }
        /// <summary>Empties every track; nothing more completes until a new animation is set.</summary>
        public void ClearTracks() { tracks.Clear(); }
        /// <summary>Drops the Complete listeners so no earlier handler is told of later completions.</summary>
        public void ClearListenerNotifications() { Complete = null; }

        static void UpdateAll()
        {
            foreach (AnimationState s in live.ToArray())
            {
                if (!ReferenceEquals(s.owner, null) && s.owner == null) { live.Remove(s); continue; }
                if (!ReferenceEquals(s.owner, null) && !s.owner.isActiveAndEnabled) continue;
                s.Update(Time.deltaTime);
            }
        }

        void Update(float dt)
        {
            var due = new List<TrackEntry>();
            foreach (TrackEntry e in tracks.Values)
                if (!e.finished && e.startFrame < Time.frameCount) due.Add(e);
            due.Sort((a, b) => a.TrackIndex.CompareTo(b.TrackIndex));
            foreach (TrackEntry e in due)
            {
                if (GetCurrent(e.TrackIndex) != e) continue;
                e.TrackTime += dt;
                if (e.Loop) e.startFrame = Time.frameCount; else e.finished = true;
                try { Complete?.Invoke(e); }
                catch (Exception ex) { Engine.ReportError(ex); }
            }
        }
    }
}

namespace Spine.Unity
{
    /// <summary>A Spine skeleton drawn in the UI: holds its Skeleton and AnimationState.</summary>
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        readonly Skeleton skeleton;
        readonly Spine.AnimationState state;

        public SkeletonGraphic()
        {
            skeleton = new Skeleton();
            state = new Spine.AnimationState(this);
        }
        public Skeleton Skeleton { get { return skeleton; } }
        public Spine.AnimationState AnimationState { get { return state; } }
    }
}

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
        internal TrackEntry(int trackIndex, string animationName, bool loop, int startFrame)
        {
            TrackIndex = trackIndex; AnimationName = animationName; Loop = loop; this.startFrame = startFrame;
        }
        internal int startFrame;
        internal bool finished;
        public int TrackIndex { get; private set; }
        /// <summary>The name of the animation this entry plays.</summary>
        public string AnimationName { get; private set; } = "";
        public bool Loop { get; set; }
        /// <summary>Seconds played since the entry was set (the setter moves it).</summary>
        public float TrackTime { get; set; }
    }

    /// <summary>The skeleton's pose: at the setup pose until an animation is applied to it.</summary>
    public class Skeleton
    {
        public bool IsAtSetupPose { get; private set; } = true;
        public void SetToSetupPose() { IsAtSetupPose = true; }
        internal void Posed() { IsAtSetupPose = false; }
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
        readonly Skeleton skeleton;

        static readonly List<AnimationState> live = new List<AnimationState>();
        static AnimationState()
        {
            Engine.OnUpdate += UpdateAll;
            Engine.ResetHooks += () => live.Clear();
        }

        public AnimationState() { }
        internal AnimationState(Behaviour owner, Skeleton skeleton) { this.owner = owner; this.skeleton = skeleton; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, animationName, loop, Time.frameCount);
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
                skeleton?.Posed();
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
            state = new Spine.AnimationState(this, skeleton);
        }
        public Skeleton Skeleton { get { return skeleton; } }
        public Spine.AnimationState AnimationState { get { return state; } }
    }
}

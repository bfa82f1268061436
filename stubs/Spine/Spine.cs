// Stand-in for the Spine runtime (not its code): a skeleton records the animation set on each track
// and its skin; an animation lasts one second of frames, then fires its events and Complete; an
// added animation follows the one before it on its track.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Event { public string Name; public Event(string name) { Name = name; } }
    public class TrackEntry
    {
        public string AnimationName;
        public bool Loop;
        public int TrackIndex;
        public delegate void TrackEntryDelegate(TrackEntry entry);
        public event TrackEntryDelegate Start, Complete, End;
        public float AnimationStart;
        public Spine.Animation Animation => new Spine.Animation { Name = AnimationName };
        internal void FireStart() => Start?.Invoke(this);
        internal void FireComplete() => Complete?.Invoke(this);
        internal void FireEnd() => End?.Invoke(this);
    }
    public class Animation { public string Name; }
    public class AnimationStateData { public float defaultMix; }
    public class SkeletonData { }
    public class Skin { public string Name; }
    public class SlotData { public string name; }
    public class Attachment { public string Name; public Attachment Copy() => (Attachment)MemberwiseClone(); }
    public class MeshAttachment : Attachment
    {
        public object RendererObject;
        public float Width, Height;
        public float[] UVs;
    }
    public class Slot { public SlotData data = new SlotData(); public Attachment attachment; }
    public class Skeleton
    {
        public readonly List<Slot> slots = new List<Slot>();
        public Skeleton() { }
        public Skeleton(SkeletonData data) { }
        public Slot FindSlot(string name) => slots.Find(s => s.data.name == name);
        public string SkinName { get; private set; } = "default";
        public SkeletonData Data { get; } = new SkeletonData();
        public Skin Skin => new Skin { Name = SkinName };
        /// <summary>
        /// Any skin name is taken, where Spine throws for a skin that is not found.
        /// </summary>
        public void SetSkin(string name) { SkinName = name; }
    }
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry entry);
        public delegate void TrackEntryEventDelegate(TrackEntry entry, Event e);
        public event TrackEntryDelegate Start, Complete, End;
        public event TrackEntryEventDelegate Event;
        public AnimationStateData Data { get; } = new AnimationStateData();
        readonly Dictionary<int, (TrackEntry entry, float started)> tracks = new Dictionary<int, (TrackEntry, float)>();
        readonly List<TrackEntry> queued = new List<TrackEntry>();
        /// <summary>Every animation set, "track:name", in order.</summary>
        public readonly List<string> History = new List<string>();
        /// <summary>
        /// Any name is accepted and the replaced entry gets no End, unlike Spine, which throws for
        /// an animation the skeleton data lacks and ends the entry it replaces.
        /// </summary>
        public TrackEntry SetAnimation(int track, string name, bool loop)
        {
            var e = new TrackEntry { AnimationName = name, Loop = loop, TrackIndex = track };
            queued.RemoveAll(q => q.TrackIndex == track);
            tracks[track] = (e, Time.time);
            History.Add(track + ":" + name);
            e.FireStart(); Start?.Invoke(e);
            return e;
        }
        public TrackEntry SetAnimation(int track, Animation a, bool loop) => SetAnimation(track, a.Name, loop);
        /// <summary>
        /// The delay is ignored and the entry starts when the clip before it completes.
        /// </summary>
        public TrackEntry AddAnimation(int track, string name, bool loop, float delay)
        {
            var e = new TrackEntry { AnimationName = name, Loop = loop, TrackIndex = track };
            queued.Add(e);
            return e;
        }
        public TrackEntry GetCurrent(int track) => tracks.TryGetValue(track, out var t) ? t.entry : null;
        /// <summary>The name of the animation on track 0, or "" when none plays.</summary>
        public override string ToString() => GetCurrent(0)?.AnimationName ?? "";
        /// <summary>Advances: an animation ends one second after it starts, with its event and Complete;
        /// the first added animation of a track starts once the clip before it has played through.</summary>
        public void Update(float now)
        {
            var played = new List<int>();
            foreach (var kv in new List<KeyValuePair<int, (TrackEntry entry, float started)>>(tracks))
            {
                // Every clip lasts one second whatever its length, and its single event is named
                // after the animation, where Spine uses the animation's duration and its keyed
                // events.
                if (now - kv.Value.started < 1f) continue;
                var e = kv.Value.entry;
                Event?.Invoke(e, new Spine.Event(e.AnimationName));
                e.FireComplete(); Complete?.Invoke(e);
                played.Add(kv.Key);
                if (e.Loop) tracks[kv.Key] = (e, now);
                else { tracks.Remove(kv.Key); e.FireEnd(); End?.Invoke(e); }
            }
            foreach (var q in queued.ToArray())
            {
                if (queued.Find(o => o.TrackIndex == q.TrackIndex) != q) continue;
                if (tracks.ContainsKey(q.TrackIndex) && !played.Contains(q.TrackIndex)) continue;
                queued.Remove(q);
                played.Remove(q.TrackIndex);
                tracks[q.TrackIndex] = (q, now);
                History.Add(q.TrackIndex + ":" + q.AnimationName);
                q.FireStart(); Start?.Invoke(q);
            }
        }
    }
}

namespace Spine.Unity
{
    public interface IAnimationStateComponent { AnimationState AnimationState { get; } }
    public class SkeletonDataAsset : ScriptableObject
    {
        readonly AnimationStateData data = new AnimationStateData();
        public AnimationStateData GetAnimationStateData() => data;
        public SkeletonData GetSkeletonData(bool quiet) => new SkeletonData();
    }
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
        public float timeScale = 1f;
        AnimationState state;
        Skeleton skeleton;
        public AnimationState AnimationState => state ??= new AnimationState();
        public Skeleton Skeleton => skeleton ??= new Skeleton();
        /// <summary>
        /// Initialize builds nothing here; Spine builds the skeleton and state from
        /// skeletonDataAsset.
        /// </summary>
        public void Initialize(bool overwrite) { }
        /// <summary>
        /// timeScale is ignored and the skeleton is never posed.
        /// </summary>
        protected virtual void Update() { if (state != null) state.Update(Time.time); }
    }
}

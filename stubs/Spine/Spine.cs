// Stands in for the Spine runtime (namespace Spine), a plain stand-in: a skeleton has every animation
// asked for, each lasting a fixed second; an AnimationState keeps the current entry of each track.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; } = 1f;
        internal Animation(string name) { Name = name; }
    }

    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string name)
        {
            if (!animations.TryGetValue(name, out var a)) animations[name] = a = new Animation(name);
            return a;
        }
    }

    public class AnimationStateData
    {
        public SkeletonData SkeletonData { get; }
        internal AnimationStateData(SkeletonData data) { SkeletonData = data; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        public AnimationStateData Data { get; }
        internal AnimationState(AnimationStateData data) { Data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            SetAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop);

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop) =>
            tracks[trackIndex] = new TrackEntry { Animation = animation };

        // A finished entry that does not loop stays current, held on its last frame.
        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;
    }
}

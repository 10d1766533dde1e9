// Stand-in for the Spine animation runtime (spine-csharp and spine-unity): nothing is drawn. An
// AnimationState keeps its tracks; each animation plays for Animation.Duration (one) seconds of its
// time scale, raises Complete at each end, loops or hands on to the entry queued after it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class Animation
    {
        internal const float Length = 1f;
        public string name;
        public float Duration => Length;
    }

    /// <summary>The animations that the skeleton's art holds, by name.</summary>
    public class SkeletonData
    {
        internal string[] animationNames;
        public Animation FindAnimation(string animationName) =>
            Array.IndexOf(animationNames, animationName) >= 0 ? new Animation { name = animationName } : null;
    }

    public class TrackEntry
    {
        public Animation animation;
        internal bool loop;
        internal float delay, time;
    }

    public class Skeleton
    {
        public SkeletonData Data { get; internal set; }
        public void SetToSetupPose() { }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;
        public float TimeScale { get; set; } = 1f;

        readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

        List<TrackEntry> Track(int trackIndex) =>
            tracks.TryGetValue(trackIndex, out var track) ? track : tracks[trackIndex] = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            ClearTrack(trackIndex);
            return AddAnimation(trackIndex, animationName, loop, 0f);
        }

        /// <summary>Queues an animation: it starts delay seconds after the one before it started, or
        /// when that one ends when delay is not positive.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { animation = new Animation { name = animationName }, loop = loop, delay = delay };
            Track(trackIndex).Add(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => Track(trackIndex).Count > 0 ? Track(trackIndex)[0] : null;

        public void ClearTrack(int trackIndex) => Track(trackIndex).Clear();

        internal void Update(float deltaTime)
        {
            foreach (List<TrackEntry> track in new List<List<TrackEntry>>(tracks.Values))
            {
                if (track.Count == 0) continue;
                TrackEntry current = track[0];
                float before = current.time;
                current.time += deltaTime * TimeScale;
                if (Math.Floor(current.time / Animation.Length) > Math.Floor(before / Animation.Length) && (current.loop || before < Animation.Length))
                    Complete?.Invoke(current);
                if (track.Count > 1 && track[0] == current)
                {
                    TrackEntry next = track[1];
                    if (current.time >= (next.delay > 0 ? next.delay : Animation.Length + next.delay)) track.RemoveAt(0);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpineAnimation : Attribute { }

    /// <summary>Skeleton data: a blank placeholder for the art, holding only its animations' names.</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public string[] animationNames = new string[0];
        public SkeletonData GetSkeletonData(bool quiet) => new SkeletonData { animationNames = animationNames };
    }

    /// <summary>A skeleton in the game world.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public AnimationState state;
        public AnimationState AnimationState => state;
        public Skeleton Skeleton { get; private set; }
        public string AnimationName => state?.GetCurrent(0)?.animation.name;

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new AnimationState();
            Skeleton = new Skeleton { Data = skeletonDataAsset?.GetSkeletonData(false) };
        }

        void Awake() => Initialize(false);
        void Update() => state?.Update(Time.deltaTime);
    }

    /// <summary>A skeleton drawn by the UI.</summary>
    public class SkeletonGraphic : MaskableGraphic
    {
        public AnimationState AnimationState { get; private set; }
        public Skeleton Skeleton { get; private set; }
        public SkeletonDataAsset skeletonDataAsset { get; set; }

        public void Initialize(bool overwrite)
        {
            if (AnimationState != null && !overwrite) return;
            AnimationState = new AnimationState();
            Skeleton = new Skeleton();
        }

        void Awake() => Initialize(false);
        void Update() => AnimationState?.Update(Time.deltaTime);
    }
}

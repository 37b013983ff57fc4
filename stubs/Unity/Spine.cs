// Stand-in for the Spine runtime (Spine.Unity.SkeletonAnimation): a placeholder effect whose animation lasts
// `placeholderDuration` seconds.
namespace Spine
{
    public class Animation
    {
        public float Duration { get; internal set; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
    }

    public class AnimationState
    {
        private readonly Unity.SkeletonAnimation owner;
        internal AnimationState(Unity.SkeletonAnimation owner) { this.owner = owner; }

        /// <summary>
        /// Ignores the track index, name and loop flag and returns an entry whose animation lasts
        /// placeholderDuration; the real Spine AnimationState looks the name up in the skeleton
        /// data, throws when it is missing, and starts it on that track.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            new TrackEntry { Animation = new Animation { Duration = owner.placeholderDuration } };
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public float placeholderDuration = 1f;
        private AnimationState animationState;
        public AnimationState state => animationState ??= new AnimationState(this);
    }
}

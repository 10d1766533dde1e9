using Spine.Unity;

/// <summary>
/// Looks up a skeleton's animations.
/// </summary>
public static class AnimCtrl
{
    public static bool IsValidAnimation(SkeletonAnimation skeletonAnimation, string animationName)
    {
        return FindAnimation(skeletonAnimation, animationName) != null;
    }

    /// <summary>
    /// The animation's length in seconds, 0 when the skeleton has no such animation.
    /// </summary>
    public static float GetAnimationDuration(SkeletonAnimation skeletonAnimation, string animationName)
    {
        var animation = FindAnimation(skeletonAnimation, animationName);
        return animation == null ? 0f : animation.Duration;
    }

    static Spine.Animation FindAnimation(SkeletonAnimation skeletonAnimation, string animationName)
    {
        if (skeletonAnimation == null || skeletonAnimation.Skeleton == null || skeletonAnimation.Skeleton.Data == null)
            return null;
        return skeletonAnimation.Skeleton.Data.FindAnimation(animationName);
    }
}

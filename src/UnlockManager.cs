using Welrinor;

/// <summary>
/// What the player's progress has unlocked.
/// </summary>
public class UnlockManager : WelrinorSingleton<UnlockManager>
{
    /// <summary>The level from which a lost level may be continued by a video.</summary>
    public const int CONTINUE_REWARDED_VIDEO = 10;
    /// <summary>The level after which a free boost by video is offered before a run.</summary>
    public const int PRE_BOOSTER_REWARDED_VIDEO = 10;

    public int MaxLevelUnlocked
    {
        get { return LevelPlayerPrefs.GetMaxUnlockedLevel(); }
    }
}

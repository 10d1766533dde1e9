/// <summary>
/// The special moments the characters react to: a rescued bird appearing or leaving, the enemy
/// hit, a shot bubble hitting or missing.
/// </summary>
public enum SpecialState
{
    Appear,
    BeforeDisappear,
    Disappear,
    EnemyHit,
    BubbleHit,
    BubbleMiss,
}

/// <summary>
/// The names of the characters' Spine animations.
/// </summary>
public static class AnimName
{
    /// <summary>
    /// Names of the bird's animation clips.
    /// </summary>
    public static class BirdAnimation
    {
        public const string Flying = "Flying";
        public const string Walk = "Walk";
        /// <summary>
        /// Two idle clip names rather than one; readonly fixes the array reference but not its
        /// entries.
        /// </summary>
        public static readonly string[] Idle = { "Idle", "Idle_Look" };
    }

    public static class AttackingBirdAnimation
    {
        /// <summary>
        /// Attacking birds fly with a clip name separate from BirdAnimation.Flying.
        /// </summary>
        public const string Flying = "Attack_Flying";
        public const string Attack = "Attack";
    }

    /// <summary>
    /// An enemy's animations; only the bosses have a looping clip after dying.
    /// </summary>
    public class EnemyAnimation
    {
        /// <summary>
        /// These are instance fields rather than constants, so a subclass changes a name by
        /// assigning it in its constructor, as the boss classes do.
        /// </summary>
        public string Entry = "Entry";
        public string Idle = "Idle";
        public string Hit = "Hit";
        public string Die = "Die";
        /// <summary>
        /// Empty by default, so a minion has no clip name to play after Die.
        /// </summary>
        public string Die_Ctd = string.Empty;
        public string Continue = "Continue";
        public string Happy = "Happy";
        public string Aim = "Aim";
        public string Bubble_Hit = "Bubble_Hit";
        public string Bubble_Miss = "Bubble_Miss";
    }

    public class BossAnimation : EnemyAnimation
    {
        public BossAnimation()
        {
            Die_Ctd = "Die_Ctd";
        }
    }

    public class MiniBossAnimation : EnemyAnimation
    {
        public MiniBossAnimation()
        {
            Die_Ctd = "Die_Ctd";
        }
    }

    /// <summary>
    /// Adds nothing, so Die_Ctd stays empty.
    /// </summary>
    public class MinionAnimation : EnemyAnimation
    {
    }
}

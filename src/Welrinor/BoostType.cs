namespace Welrinor
{
    /// <summary>
    /// The boosts: pre-level, in-game and bonus-mode ones (see the classifiers in Extensions).
    /// Invalid stands for no boost.
    /// </summary>
    public enum BoostType
    {
        Invalid = -1,
        Arrow,
        Magic,
        Bomb,
        PeekUp,
        ThreeBubbles,
        DoubleScore,
        PlusBalls,
        ThunderBubble,
        Snake,
        Fireball,
        Splash,
        Freeze,
        SuperBomb,
        Parachute,
        Sheild,
        DoubleCollectiable,
    }
}

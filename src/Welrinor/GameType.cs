namespace Welrinor
{
    /// <summary>
    /// BallsFall: a map level. Infinte: the endless bonus mode.
    /// </summary>
    public enum GameType { BallsFall, Infinte }
}

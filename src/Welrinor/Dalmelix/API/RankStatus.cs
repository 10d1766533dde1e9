namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// How a player's place on a board moved since the last look.
    /// </summary>
    public enum RankStatus
    {
        UNKNOWN,
        NO_CHANGE,
        UP,
        DOWN
    }
}

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Asks for a tourney's board.
    /// </summary>
    public class Leaderboard
    {
        public string TourneyId;

        public Leaderboard(string tourneyId)
        {
            TourneyId = tourneyId;
        }
    }
}

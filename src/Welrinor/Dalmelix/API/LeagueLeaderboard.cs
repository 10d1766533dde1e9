namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Asks for the board of one league of a tourney.
    /// </summary>
    public class LeagueLeaderboard
    {
        public string TourneyId;
        public string LeagueId;

        public LeagueLeaderboard(string tourneyId, string leagueId)
        {
            TourneyId = tourneyId;
            LeagueId = leagueId;
        }
    }
}

/*
 * Carries one score post for a player in a tourney's league, with their premium flag, country,
 * board look and per-level stars; TourneyRequest sends it in its OpTourneyScore slot.
 */
namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Posts a player's score in a tourney's league.
    /// </summary>
    public class TourneyInstanceForScore
    {
        public string TourneyId;
        public string LeagueId;
        public string PlayerId;
        public bool IsPremium;
        public string Country;
        public PlayerData PlayerData;
        /// <summary>
        /// Stars by level; AddScore overwrites a level given twice.
        /// </summary>
        public ScoreFormat CustomScore;

        public TourneyInstanceForScore(string tourneyId, string leagueId, string playerId, bool isPremium, string country, PlayerData playerData, ScoreFormat customScore)
        {
            TourneyId = tourneyId;
            LeagueId = leagueId;
            PlayerId = playerId;
            IsPremium = isPremium;
            Country = country;
            PlayerData = playerData;
            CustomScore = customScore;
        }
    }
}

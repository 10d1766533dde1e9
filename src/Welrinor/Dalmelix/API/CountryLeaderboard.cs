namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Asks for a tourney's board of one country.
    /// </summary>
    public class CountryLeaderboard
    {
        public string TourneyId;
        public string Country;

        public CountryLeaderboard(string tourneyId, string country)
        {
            TourneyId = tourneyId;
            Country = country;
        }
    }
}

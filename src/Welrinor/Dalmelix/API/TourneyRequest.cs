/*
 * Builds one JSON request to the tourney server. Each Add method fills one named slot and returns
 * the same object, so calls chain, and ToJson serializes the fields with Newtonsoft.Json. A slot
 * never filled stays null and is left out of the JSON. Calling the same Add twice replaces the
 * earlier value.
 */
using Newtonsoft.Json;

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// One call to the tourney server: each part asked for fills its own slot, so parts combine.
    /// Empty slots are left out of the JSON.
    /// </summary>
    public class TourneyRequest
    {
        public string Game;
        public TourneyInfo OpGetTourneyInfo;
        /// <summary>
        /// Both slots take a Leaderboard: the same tourney id asks for the whole board here and for
        /// the premium board in OpGetPremiumLb.
        /// </summary>
        public Leaderboard OpGetTourneyLb;
        public Leaderboard OpGetPremiumLb;
        public CountryLeaderboard OpGetCountryLb;
        public LeagueLeaderboard OpGetLeagueLb;
        public TourneyAndPlayer OpGetTourneySignup;
        public TourneySignUpDetials OpTourneySignup;
        public TourneyInstanceForScore OpTourneyScore;
        public TourneyAndPlayer OpGetTourneyScore;

        public TourneyRequest(string game)
        {
            Game = game;
        }

        public TourneyRequest AddTourneyInfo(TourneyInfo info) { OpGetTourneyInfo = info; return this; }

        public TourneyRequest AddToruneyLeaderboard(Leaderboard leaderboard) { OpGetTourneyLb = leaderboard; return this; }

        public TourneyRequest AddPremiumLeaderboard(Leaderboard leaderboard) { OpGetPremiumLb = leaderboard; return this; }

        public TourneyRequest AddCountryLeaderboard(CountryLeaderboard leaderboard) { OpGetCountryLb = leaderboard; return this; }

        public TourneyRequest AddGetLeagueLeaderboard(LeagueLeaderboard leaderboard) { OpGetLeagueLb = leaderboard; return this; }

        /// <summary>
        /// Fills OpGetTourneySignup with the tourney and player whose signup is looked up.
        /// </summary>
        public TourneyRequest AddGetLeague(TourneyAndPlayer player) { OpGetTourneySignup = player; return this; }

        public TourneyRequest AddTourneySignupDetails(TourneySignUpDetials signup) { OpTourneySignup = signup; return this; }

        public TourneyRequest AddTourneyScore(TourneyInstanceForScore score) { OpTourneyScore = score; return this; }

        public TourneyRequest AddGetTourneyScore(TourneyAndPlayer player) { OpGetTourneyScore = player; return this; }

        public string ToJson()
        {
            // NullValueHandling.Ignore works at every depth: new
            // TourneyRequest(g).AddTourneyInfo(new TourneyInfo(true)) writes only Game and
            // OpGetTourneyInfo, while false or 0 fields are still written.
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }
    }
}

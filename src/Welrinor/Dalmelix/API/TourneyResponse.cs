using System.Collections.Generic;
using Newtonsoft.Json;

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// The tourney server's answer: only the parts that were asked for are set.
    /// </summary>
    public class TourneyResponse
    {
        public List<LeaderboardTuple> lbLeague;
        public List<LeaderboardTuple> lbCountry;
        public List<LeaderboardTuple> lbTourney;
        public List<LeaderboardTuple> lbPremium;
        public List<ActiveTourneyInfo> activeTourneyInfo;
        public SavedSignup mySignup;
        public SavedSignup savedSignup;
        public LeaderboardTuple savedScore;

        /// <summary>
        /// Fills this response from the server's JSON.
        /// </summary>
        public void FromJson(string json)
        {
            JsonConvert.PopulateObject(json, this);
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }
    }
}

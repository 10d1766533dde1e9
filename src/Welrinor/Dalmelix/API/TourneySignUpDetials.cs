/*
 * Carries a player's signup for a tourney, with the country and the CustomSkill a league is picked
 * by; TourneyRequest sends it in OpTourneySignup.
 */
namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Signs a player up for a tourney.
    /// </summary>
    public class TourneySignUpDetials
    {
        public string TourneyId;
        public string PlayerId;
        public string Country;
        public CustomSkill CustomSkill;

        public TourneySignUpDetials(string tourneyId, string playerId, string country, CustomSkill customSkill)
        {
            TourneyId = tourneyId;
            PlayerId = playerId;
            Country = country;
            CustomSkill = customSkill;
        }
    }
}

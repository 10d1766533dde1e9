namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Names a player in a tourney: for the player's signup or score.
    /// </summary>
    public class TourneyAndPlayer
    {
        public string TourneyId;
        public string PlayerId;

        public TourneyAndPlayer(string tourneyId, string playerId)
        {
            TourneyId = tourneyId;
            PlayerId = playerId;
        }
    }
}

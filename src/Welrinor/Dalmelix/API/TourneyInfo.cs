namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Asks for the tourneys that are on or open for signup.
    /// </summary>
    public class TourneyInfo
    {
        public bool Active;

        public TourneyInfo(bool active)
        {
            Active = active;
        }
    }
}

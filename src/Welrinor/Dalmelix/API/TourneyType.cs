/*
 * Names the four kinds of tourney board: league, country, global, premium.
 */
namespace Welrinor.Dalmelix.API
{
    public enum TourneyType
    {
        LEAGUE,
        COUNTRY,
        GLOBAL,
        PREMIUM
    }
}

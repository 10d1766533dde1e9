/// <summary>
/// Why gems or gifts were given or spent, as the economy and its analytics record it.
/// </summary>
public enum ReasonLabel
{
    ContinueBuy,
    LevelRushGift,
    NeverlandTicket,
    Premiumtourney,
    ReawardedBoost
}

namespace Welrinor
{
    /// <summary>
    /// Why gems or items were spent or given, for the logs.
    /// </summary>
    public enum ReasonLabel
    {
        ContinueBuy,
        LevelRushGift,
        NeverlandTicket,
        Premiumtourney,
        ReawardedBoost
    }
}

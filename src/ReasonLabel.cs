/// <summary>
/// Why an item was given or spent, as the economy reports it.
/// </summary>
public enum ReasonLabel
{
    LevelRushGift,
}

/// <summary>
/// The rescued bird, 1-based: each value minus one is its index in the per-bird arrays
/// (SpineLoader).
/// </summary>
public enum RescueBirdTheme
{
    FlyAway_Bird_Pink = 1,
    FlyAway_Bird_Blue,
    FlyAway_Bird_Green,
    FlyAway_Bird_Yellow,
    FlyAway_Bird_Purple,
    FlyAway_Bird_Red,
    Attacking_Bird_First,
    Attacking_Bird_Second,
    Bird_DarkGreen_Obsolete,
    Bird_LightGreen_Obsolete,
}

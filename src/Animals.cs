/// <summary>
/// The background animals. None is 0; each animal's value minus one is its index in the
/// per-animal arrays (SpineLoader).
/// </summary>
public enum Animals
{
    None,
    AniObsolete1,
    AniObsolete2,
    AniObsolete3,
    AniObsolete4,
    Bg_Creature_1,
    Bg_Creature_2,
    Bg_Creature_3,
    Bg_Creature_4,
}

/// <summary>
/// The background creatures that walk or fly behind the board.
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
    Bg_Creature_4
}
